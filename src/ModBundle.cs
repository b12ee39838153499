/*
 * Serializable plain class, not a component, so Unity stores each instance inline in the owning
 * component.
 */
using System;
using TMPro;
using UnityEngine;

[Serializable]
public class ModBundle
{
    public GameObject ModGO;
    public TMP_Text modTmpTxt;
}
