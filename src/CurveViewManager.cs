/*
 * Drives curve and fog parameters on a set of materials. OnEnable switches them to the
 * Custom/Curve shader when showFog is on, or to Unlit/Texture otherwise. Update then pushes the
 * offset, distance and fog range each frame and sways the offset sideways on a sine wave.
 */
using UnityEngine;

public class CurveViewManager : MonoBehaviour
{
  public Material[] materials;
  public Vector3 offset;
  public float distance;
  public float damp;
  public float range;
  /// <summary>
  /// Offset actually sent to the shaders: offset plus a sideways sine term.
  /// </summary>
  Vector3 curOffset;
  float timer;
  public bool showFog;
  public float fogFar = 100;
  public float fogNear = 20;
  void OnEnable() 
  {
    if (showFog)
    {
      for (int i = 0; i < materials.Length; ++i)
      {
        materials[i].shader = Shader.Find("Custom/Curve");
        materials[i].SetVector("_QOffset",curOffset);
        materials[i].SetFloat("_Dist",distance);
      }
    }
    else
    {
      for (int i = 0; i < materials.Length; ++i)
      {
        materials[i].shader = Shader.Find("Unlit/Texture");
      }
    }
  }

    public void Update()
    {
        // Skipped when range is not positive and offset is zero, leaving the materials' last
        // values.
        if (range > 0 || offset.sqrMagnitude > 0)
        {
            for (int i = 0; i < materials.Length; ++i)
            {
                // Values are pushed before curOffset is recomputed, so the materials get last
                // frame's offset.
                materials[i].SetVector("_QOffset", curOffset);
                materials[i].SetFloat("_Dist", distance);
            }

            // With damp 1 and range 2, x swings between offset.x-2 and offset.x+2 roughly every
            // 6.28 s.
            timer += Time.deltaTime * damp;
            curOffset = offset + new Vector3(Mathf.Sin(timer) * range, 0, 0);
        }

        if (showFog)
        {
            for (int i = 0; i < materials.Length; ++i)
            {
                materials[i].SetFloat("_FogFar", fogFar);
                materials[i].SetFloat("_FogNear", fogNear);
            }
        }
    }

    [ContextMenu("Reset")]
    public void  Reset()
    {
        for(int i = 0;i<materials.Length;++i)
        {
            materials[i].SetVector("_QOffset", Vector3.zero);
        }
    }
}
