/*
 * Confines the cursor to the game window on Awake and loads the Map_1 scene through
 * MMSceneLoadingManager when StartGame is called.
 */
using MoreMountains.Tools;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    public class MainMenuController : MonoBehaviour
    {
        private void Awake()
        {
            Cursor.lockState = CursorLockMode.Confined;
        }

        public void StartGame()
        {
            MMSceneLoadingManager.LoadScene("Map_1");
        }
    }
}
