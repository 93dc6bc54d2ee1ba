/*
 * Makes one size-6 particle per beacon found at Start, coloured from lampColor, and stores its
 * index on the beacon. The static array is pushed to the particle system every frame.
 */
using UnityEngine;

public class particleRender : MonoBehaviour 
{
  public static ParticleSystem.Particle[] points;

  void Start () 
  {
    var lamps = FindObjectsOfType(typeof(beacon)) as beacon[];

    points = new ParticleSystem.Particle[lamps.Length];
    GetComponent<ParticleSystem>().Stop();

    for (int i = 0; i < lamps.Length; i++)
    {
      points[i].position = lamps[i].transform.position;
      points[i].color = values.colors[lamps[i].lampColor];
      points[i].size = 6;

      lamps[i].particle = i;
    }
  }

  void Update()
  {
    particleSystem.SetParticles(points, points.Length);
  }
}
