/*
 * Runs the first-time profile setup in two steps, one for the name and one for the class. Start
 * skips straight to the main menu when the profile has already finished setup. ConfirmSetup hides
 * the setup, unlocks the chosen class in the profile, and calls FinalizeSetup, which selects an
 * unlocked class and saves.
 */
using MoreMountains.Tools;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    public class InitialProfileSetupMenu : MonoBehaviour
    {
        [SerializeField]
        private GameObject mainMenu;

        [SerializeField]
        private GameObject step1;

        [SerializeField]
        private GameObject step2;

        /// <summary>
        /// Stays 0 if SetClass is never called before ConfirmSetup.
        /// </summary>
        private int selectedClassId;

        private void Start()
        {
            if(MMPersistentSingleton<GameManager>.Instance.PlayerProfile.IsInitialSetupComplete)
            {
                gameObject.SetActive(false);
                mainMenu.SetActive(true);
                return;
            }
        }

        public void ConfirmSetup()
        {
            step2.SetActive(false);
            gameObject.SetActive(false);
            mainMenu.SetActive(true);

            // If no save entry has this id, nothing is unlocked, and FinalizeSetup leaves
            // SelectedClassId unchanged.
            if (MMPersistentSingleton<GameManager>.Instance.PlayerProfile.TryGetClass(selectedClassId, out ClassSaveData foundClass))
            {
                foundClass.Unlock();
            }

            MMPersistentSingleton<GameManager>.Instance.PlayerProfile.FinalizeSetup();
        }

        public void ContinueToStep2()
        {
            step1.SetActive(false);
            step2.SetActive(true);
        }

        public void BackToStep1()
        {
            step1.SetActive(true);
            step2.SetActive(false);
        }

        public void SetName(string newName)
        {
            // Written straight into the profile and saved when FinalizeSetup runs.
            MMPersistentSingleton<GameManager>.Instance.PlayerProfile.Name = newName;
        }

        public void SetClass(Class newClass)
        {
            selectedClassId = newClass.Id;
        }
    }
}
