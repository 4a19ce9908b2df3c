/*
 * Serializable factory that holds prefab references. It spawns three tiers of coins from an object
 * pool and places floating text labels on a screen-space canvas.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectBuilder
{
    [SerializeField]
    private Coin coinPrefab;
    [SerializeField]
    private Coin brownCoinPrefab;
    [SerializeField]
    private Coin silverCoinPrefab;

    [SerializeField]
    private FloatingText flyingLabelTextPrefab;

    internal Transform FlyingLabelCanvas;

    /// <summary>
    /// The integer Random.Range excludes its maximum, so the roll is 0-9. A roll of 9 spawns
    /// coinPrefab (10%), 6-8 silverCoinPrefab (30%) and 0-5 brownCoinPrefab (60%); the ranges cover
    /// every roll, so exactly one branch spawns.
    /// </summary>
    public Coin BuildCoin(Vector2 position)
    {
        Coin coin = null;
        int rndChance = UnityEngine.Random.Range(0, 10);

        if (rndChance >= 9)
        {
            coin = UnityObjectPool.Spawn(coinPrefab, false, false, true);
            coin.transform.position = position;

        }
        if (rndChance >= 6 && rndChance < 9)
        {
            coin = UnityObjectPool.Spawn(silverCoinPrefab, false, false, true);
            coin.transform.position = position;

        }
        if (rndChance < 6)
        {
            coin = UnityObjectPool.Spawn(brownCoinPrefab, false, false, true);
            coin.transform.position = position;
        }

        return coin;
    }

    /// <summary>
    /// Lifts the world position by 0.5 units and converts it to a screen point with the camera
    /// manager's camera, because the label is parented to FlyingLabelCanvas, which must be assigned
    /// first. A crit scales 0.4 by 1.2 to 0.48 and appends "!".
    /// </summary>
    public FloatingText BuildFlyingLabelText(Vector2 position, string text, Color color, bool crit = false)
    {
        FloatingText flyingLabel = UnityObjectPool.Spawn(flyingLabelTextPrefab, false, false, false);
        flyingLabel.Text.text = text;
        flyingLabel.Color = color;
        Vector3 scale = new Vector3(0.4f, 0.4f, 0.4f);
        if (crit)
        {
            scale *= 1.2f;
            flyingLabel.Text.text += "!";
        }

        flyingLabel.transform.SetParent(FlyingLabelCanvas);
        flyingLabel.transform.position = UnitySingleton<CameraManager>.Instance.Cam.WorldToScreenPoint(new Vector3(position.x, position.y + 0.5f, 0));
        // As the first sibling, the label draws beneath labels already on the canvas.
        flyingLabel.transform.SetAsFirstSibling();
        flyingLabel.transform.localScale = scale;

        return flyingLabel;
    }
}
