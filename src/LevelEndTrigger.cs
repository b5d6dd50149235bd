/*
 * Ends the level the first time a collider tagged Player enters this trigger: it notifies
 * LevelModelManager and hides the skill buttons when the UI interface exists; re-enabling the
 * object re-arms it.
 */
using UnityEngine;

public class LevelEndTrigger : MonoBehaviour
{
  public bool isTriggered = false;
  void OnEnable()
  {
    isTriggered = false;
  }
  void OnTriggerEnter(Collider col)
  {
    if (col.CompareTag("Player"))
    {
      if (!isTriggered)
      {
        isTriggered = true;
        LevelModelManager.Instance.OnLevelEnd();
        if (LTUIInterface.instance != null)
        {
          LTUIInterface.instance.HideAllSkillBtn();
        }
      }
    }
  }
}
