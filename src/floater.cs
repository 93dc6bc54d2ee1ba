using UnityEngine;

/// <summary>
/// Attached component with an empty Start; it adds no behaviour of its own.
/// </summary>
public class floater : MonoBehaviour {

  // Use this for initialization
  void Start () 
  {
  
  }
  
}
