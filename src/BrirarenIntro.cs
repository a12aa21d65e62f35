/*
 * Fades the logo in, holds it briefly, fades it out after one second, then loads the Intro scene.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class BrirarenIntro : MonoBehaviour
{
	public UnityEngine.UI.Image _logoImage;
	
  IEnumerator Start()
	{
      yield return new WaitForSeconds(0f);

      _logoImage.DOFade(1f, 0.5f);
      _logoImage.DOFade(0f, 0.5f).SetDelay(1.0f).OnComplete(() => {
          Application.LoadLevel("Intro");
      });
  }
}
