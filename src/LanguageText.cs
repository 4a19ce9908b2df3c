/*
 * Pairs a language with a piece of text in a record that Unity can serialize and that shows a
 * multiline text field in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class LanguageText
{
    [SerializeField]
    public Languages Language;
    [SerializeField]
    [Multiline]
    public string Text;
    public LanguageText(Languages language, string text)
    {
        Language = language;
        Text = text;
    }

}
