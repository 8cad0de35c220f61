/*
 * Stores the player's save profile: the name, whether first-time setup is done, the selected class
 * id and one ClassSaveData per class. InitializeClasses rebuilds that list from GameConfig, with
 * every entry locked and at level 1. FinalizeSetup marks setup complete, selects the first
 * unlocked class and saves through GameManager. TryGetClass and TrySelectClass search the list by
 * DataId.
 */
using System;
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    [Serializable]
    public class PlayerProfile
    {
        [SerializeField]
        private List<ClassSaveData> classes;

        [field: SerializeField]
        public string Name { get; set; }

        [field: SerializeField]
        public bool IsInitialSetupComplete { get; private set; }

        [field: SerializeField]
        public int SelectedClassId { get; private set; }

        /// <summary>
        /// The list itself is read-only, but its entries can still be changed, as with Unlock.
        /// </summary>
        public IReadOnlyList<ClassSaveData> Classes => classes;

        public PlayerProfile()
        {
            Name = string.Empty;
            classes = new List<ClassSaveData>();
        }

        public void InitializeClasses()
        {
            // Clearing first drops any existing unlock or level progress.
            classes.Clear();

            foreach (Class playerClass in MMPersistentSingleton<GameManager>.Instance.GameConfig.Classes)
            {
                classes.Add(new ClassSaveData(playerClass.Id));
            }
        }

        public void FinalizeSetup()
        {
            IsInitialSetupComplete = true;

            // Stops at the first unlocked entry, whether or not it can be selected. With entries 1
            // locked, 2 unlocked and 3 unlocked, class 2 is selected.
            foreach (ClassSaveData playerClass in classes)
            {
                if (playerClass.IsUnlocked)
                {
                    if (TrySelectClass(playerClass.DataId))
                    {
                        break;
                    }
                    else
                    {
                        MMDebug.DebugLogTime($"Could not select class ({playerClass.DataId}) for the final profile setup.", "red", 3, true);
                        break;
                    }
                }
            }

            // Saves even when no class is unlocked, in which case SelectedClassId keeps its
            // previous value.
            MMPersistentSingleton<GameManager>.Instance.SavePlayerProfile();
        }

        public bool TryGetClass(int classId, out ClassSaveData foundClass)
        {
            foreach (ClassSaveData playerClass in Classes)
            {
                if (playerClass.DataId == classId)
                {
                    foundClass = playerClass;
                    return true;
                }
            }

            foundClass = null;
            return false;
        }

        /// <summary>
        /// Only an unlocked entry with a matching id can be selected. Otherwise the method returns
        /// false and SelectedClassId is left unchanged.
        /// </summary>
        public bool TrySelectClass(int classId)
        {
            foreach (ClassSaveData playerClass in classes)
            {
                if (playerClass.IsUnlocked && playerClass.DataId == classId)
                {
                    SelectedClassId = classId;
                    return true;
                }
            }

            return false;
        }
    }

    [Serializable]
    public class ClassSaveData
    {
        [field: SerializeField]
        public int DataId { get; private set; }

        [field: SerializeField]
        public int Level { get; private set; }

        [field: SerializeField]
        public bool IsUnlocked { get; private set; }

        /// <summary>
        /// The parameterless form creates a locked, level-1 entry with DataId 0.
        /// </summary>
        public ClassSaveData() : this(0)
        { }

        public ClassSaveData(int dataId)
        {
            DataId = dataId;
            Level = 1;
            IsUnlocked = false;
        }

        public void Unlock()
        {
            IsUnlocked = true;
        }
    }
}
