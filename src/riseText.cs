/*
 * Floating-text effect. ShowText spawns a copy of values.textPrefab and attaches riseText. Each
 * frame riseText moves the copy 0.1 units along direction and grows it by 5%, and it destroys the
 * copy after one second.
 */
using UnityEngine;

public class riseText : MonoBehaviour 
{
	public Vector3 direction = Vector3.up;
	Transform mytransform;
	
	void Start ()
	{
		mytransform = transform;
		
		Destroy (this.gameObject, 1);
	}
	
	void Update () 
	{
		// goes upwards
		mytransform.position += direction * 0.1f;
		mytransform.localScale *= 1.05f;
	}

	public static void ShowText( string message, Color c, Vector3 pos) 
	{
		ShowText (message, c, pos, Vector3.up, 0, 0);
	}
	
	public static void ShowText(string message, Color c, Vector3 pos, Vector3 direction, int layer, int size) 
	{
		TextMesh text = Instantiate (values.textPrefab, pos, Quaternion.identity);
		text.text = message;
		text.color = c;
		text.gameObject.layer = layer;
		// A size of 0 keeps the prefab's font size.
		if (size > 0)
			text.fontSize = size;
		text.gameObject.AddComponent<riseText>().direction = direction;
	}
}
