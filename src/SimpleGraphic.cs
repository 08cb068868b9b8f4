/*
 * UI Graphic whose empty vertex fill draws nothing, even in edit mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SimpleGraphic : Graphic
{
    protected override void OnFillVBO(List<UIVertex> l)
    {
    }
}
