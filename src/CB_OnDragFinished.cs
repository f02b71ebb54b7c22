/*
 * Imports UnityEngine so the drag-finished callback can take a Vector2.
 */
using UnityEngine;

public delegate void CB_OnDragFinished(Vector2 dragDelta);	//拖动结束，带累计的拖动量
