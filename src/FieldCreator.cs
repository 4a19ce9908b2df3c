/*
 * Serializable record of a field's name, its FieldType, a derived save type string and one value
 * slot per supported kind, each slot starting empty or zero.
 */
using UnityEngine;
[System.Serializable]
public class FieldCreator
{
    public string _FieldName = string.Empty;
    public FieldType _FieldType = FieldType.Int;
    public string _DerivedSaveType = string.Empty;

    public string _StringFieldValue = string.Empty;
    public int _IntFieldValue = 0;
    public bool _BoolFieldValue = false;
    public float _FloatFieldValue = 0.0F;
    public Vector2 _Vector2FieldValue = Vector2.zero;
    public Vector3 _Vector3FieldValue = Vector3.zero;
    public Vector2Int _Vector2IntFieldValue = Vector2Int.zero;
    public Vector3Int _Vector3IntFieldValue = Vector3Int.zero;
}
