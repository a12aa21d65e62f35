/*
 * Shows a caution sprite, then fires a tutorial bullet toward z -20 and opens a tutorial panel
 * when it arrives; only index 1 of each array is used.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialBullet : MonoBehaviour
{
    #region Singleton
    private static TutorialBullet _instance = null;

    /// <summary>
    /// Lazy lookup: it finds an existing component first, and only if there is none creates a
    /// "Bullet" object that is kept across scene loads.
    /// </summary>
    public static TutorialBullet Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(TutorialBullet)) as TutorialBullet;

                if (_instance == null)
                {
                    _instance = new GameObject("Bullet").AddComponent(typeof(TutorialBullet)) as TutorialBullet;
                    DontDestroyOnLoad(_instance);
                }
            }

            return _instance;
        }
    }
    #endregion

    public GameObject[] _bullets;
    public SpriteRenderer[] _cautions;

    public void ShowCaution()
    {
        _cautions[1].DOFade(1.0f, 0);
    }

    public void ShootBullet()
    {
        _cautions[1].DOFade(0.0f, 0.4f);
        _bullets[1].SetActive(true);
        // After the 0.5 s linear move, the bullet snaps back to z 100 and is hidden, so the next
        // shot starts from there; then _tutorialPanel7 is shown.
        _bullets[1].transform.DOMoveZ(-20, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            _bullets[1].transform.DOMoveZ(100, 0);
            _bullets[1].SetActive(false);

            TutorialUIObjects.Instance._tutorialPanel7.SetActive(true);
        });
    }
}
