/*
 * Sets the attached Renderer's sorting layer and order from the inspector values at Awake, or logs
 * a message if there is no Renderer.
 */
using UnityEngine;

public class SortingLayerObject : MonoBehaviour
{
	public enum LayersEnum {
		Default,
		BackgroundColor,
		BricksGames,
		Bonuses,     
		Rockets,
		TextLevelNumber,
		Stvorki,
		UI_Elements
	}

	public LayersEnum sortingLayerName;
	public int orderInLayer;
	
	public void Awake () 
	{
		Renderer rend = GetComponent<Renderer>();
		if (rend)
		{
			// The enum member name is used as the layer name, so each member must exactly match a
			// project sorting layer, such as BricksGames.
			rend.sortingLayerName = sortingLayerName.ToString();
			rend.sortingOrder = orderInLayer;
		}
		else
		{
			Debug.Log("У объекта: " + gameObject.name +  " нет компонента например: Renderer, SpriteRenderer, Mesh...");
		}
	}
}
