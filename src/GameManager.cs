using System.IO;
using MoreMountains.Tools;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    /// <summary>
    /// Holds the configuration and the player profile across scenes. The profile is loaded on
    /// Awake from a JSON file in Application.persistentDataPath, or made new when there is none.
    /// </summary>
    public class GameManager : MMPersistentSingleton<GameManager>
    {
        private const string PlayerProfileFileName = "PlayerProfile.json";

        [field: SerializeField]
        public GameConfig GameConfig { get; private set; }

        public PlayerProfile PlayerProfile { get; private set; }

        private string PlayerProfilePath => Path.Combine(Application.persistentDataPath, PlayerProfileFileName);

        protected override void Awake()
        {
            base.Awake();
            LoadPlayerProfile();
        }

        public void SavePlayerProfile()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(PlayerProfilePath, JsonUtility.ToJson(PlayerProfile));
        }

        private void LoadPlayerProfile()
        {
            if (File.Exists(PlayerProfilePath))
            {
                PlayerProfile = JsonUtility.FromJson<PlayerProfile>(File.ReadAllText(PlayerProfilePath));
                return;
            }

            PlayerProfile = new PlayerProfile();
            PlayerProfile.InitializeClasses();
        }
    }
}
