/*
 * Shows and hides a credits panel by sliding the first two children of its canvas sideways with
 * DOTween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject creditsCanvas;

    private bool creditsShown = false;

    public void HandleCredits()
    {
        creditsShown = !creditsShown;
        // Each call flips the state: showing tweens both children to local x 400 over one second,
        // and hiding sends them back to 1920.
        if (creditsShown)
        {
            creditsCanvas.transform.GetChild(0).DOLocalMoveX(400f, 1f);
            creditsCanvas.transform.GetChild(1).DOLocalMoveX(400f, 1f);
        }
        else
        {
            creditsCanvas.transform.GetChild(0).DOLocalMoveX(1920f, 1f);
            creditsCanvas.transform.GetChild(1).DOLocalMoveX(1920f, 1f);
        }
    }

}
