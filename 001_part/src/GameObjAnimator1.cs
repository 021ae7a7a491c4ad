using UnityEngine;

/// <summary>
/// Shows one of its animator objects at a time: SetCurAnimator(i) shows animator i and plays its
/// animation from the start, hiding the others; -1 hides them all.
/// </summary>
[System.Serializable]
public class GameObjAnimator1 : MonoBehaviour
{
	public GameObject[] animators;
	
	public virtual void SetCurAnimator(int index)
	{
		for (int i=0; i<animators.Length; i++) {
			GameObject obj = animators[i];
			obj.SetActiveRecursively(i == index);
			if (i == index && obj.animation != null) {
				obj.animation.Rewind();
				obj.animation.Play();
			}
		}
	}
}
