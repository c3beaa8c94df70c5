/*
 * Holds inspector data for building brick layouts: breakable, unbreakable and bonus prefabs, the
 * selected piece index, objects to hide, toggle flags and three strings for figure generation. The
 * class itself has no methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectBuilderScript : MonoBehaviour {

	[Header("Префабы кирпичиков")]
	public GameObject Quad;
	public GameObject Triangle;
	public GameObject Circle;
	[Header("Префабы НЕ разбиваемые кирпичики")]
	public GameObject QuadNoBreak;
	public GameObject TriangleNoBreak;
	public GameObject CircleNoBreak;
	[Header("Префабы бонусов")]
	public GameObject bonusRed;
	public GameObject bonusGreen;
	public GameObject bonusBlue;
	public GameObject bonusYellow;
	public GameObject bonusBalls;

	// выбор кирпича
	public int numSelCurrentObj = 0;
	/// <summary>
	/// The public 289-slot texture array is kept out of the default inspector.
	/// </summary>
	[HideInInspector]
	public Texture2D[] XselBricks = new Texture2D[289];


	[Header("Объекты которые временно нужно скрыть")]
	public GameObject[]	hideObject;
	
	public bool TogleSet = false;
	public bool TogleHideObj = false;
	public bool togleVariantGenerat = false;
	public bool togleRotateFigure = false;

	[Header("Для генерации фигур")]
	public string str_tt = "2.3";
	public string str_numside = "0.5";
	public string str_plotnost = "0.1";
}
