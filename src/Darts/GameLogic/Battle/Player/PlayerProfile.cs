/*
 * Keeps the local player's persistent data in PlayerPrefs: the selected dart, owned darts, gold,
 * play-round count, the rating and first-shot flags, and a full-screen watch counter. The
 * constructor takes the dart configuration from the GameFrame singleton and loads every value,
 * using defaults for missing keys. Each setter or mutator writes its key and calls
 * PlayerPrefs.Save immediately, so no separate save step is needed.
 */
using UnityEngine;
using RALTADEX.Darts.GameLogic.Core;
using System.Collections.Generic;

namespace RALTADEX.Darts.GameLogic.Battle.Player
{
    public class PlayerProfile
    {
        int m_curUseDartID;
        public int curUseDartID
        {
            get { return m_curUseDartID; }
            set
            {
                m_curUseDartID = value;
                PlayerPrefs.SetInt(USE_DART_ID, m_curUseDartID);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Checks the default dart first, then scans allDartList for the selected id, and returns
        /// null when no entry matches, for example when a stored id is not in the configuration.
        /// </summary>
        public Texture UseDartTexture
        {
            get
            {
                if (curUseDartID == dartConfig.defaultDart.id)
                {
                    return dartConfig.defaultDart.dartTexture;
                }
                else
                {
                    foreach (DartType dart in dartConfig.allDartList)
                    {
                        if (curUseDartID == dart.id)
                        {
                            return dart.dartTexture;
                        }
                    }
                }
                return null;
            }
        }

        public List<int> ownedDartIDList;
        public int Gold { get; private set; }
        private int _fullScreenWatchCnt;


        public int FullScreenWatchCnt
        {
            get
            {
                return _fullScreenWatchCnt;
            }
            set
            {
                _fullScreenWatchCnt = value;
                PlayerPrefs.SetInt(FULLSCREEN_WATCH_COUNT, _fullScreenWatchCnt);
                PlayerPrefs.Save();
            }
        }
        public bool Rated { get; private set; }
        public bool FirstShoot { get; private set; }
        public int PlayRound { get; private set; }

        const string RATED_GAME = "rate_game";
        const string TOTAL_PLAY_ROUND = "play_round";
        const string USE_DART_ID = "use_dart_id";
        /// <summary>
        /// Ownership is stored per dart under this prefix joined with the id, so id 7 is kept under
        /// "dart_id7" with the value 1.
        /// </summary>
        const string DART_ID_STRING = "dart_id";
        const string MUSIC_ON = "music_on";
        const string SFX_ON = "sfx_on";
        const string FIRST_SHOOT = "first_shoot";
        const string PLAYER_GOLD = "player_gold";
        const string FULLSCREEN_WATCH_COUNT = "fullscreen_watch_count";

        DartConfiguration dartConfig;


        public PlayerProfile()
        {
            ownedDartIDList = new List<int>();
            dartConfig = MonoSingleton<GameFrame>.Instance.gameConfiguration.dartConfiguration;
            Initialize();
        }

        public void BuyDart(int id)
        {
            PlayerPrefs.SetInt(DART_ID_STRING + id, 1);
            PlayerPrefs.Save();
        }

        public bool IsDartOwned(int id)
        {
            // The default dart counts as owned without any stored key.
            if (id == dartConfig.defaultDart.id)
            {
                return true;
            }
            return PlayerPrefs.GetInt(DART_ID_STRING + id, 0) == 1;
        }

        public void IncrementPlayRound()
        {
            PlayRound++;
            PlayerPrefs.SetInt(TOTAL_PLAY_ROUND, PlayRound);
            PlayerPrefs.Save();
        }

        public void RatedGame()
        {
            Rated = true;
            PlayerPrefs.SetInt(RATED_GAME, 1);
            PlayerPrefs.Save();
        }

        public void ShootDart()
        {
            // The key is written only on the first shot, and every later call does nothing because
            // FirstShoot is then false.
            if (FirstShoot)
            {
                PlayerPrefs.SetInt(FIRST_SHOOT, 1);
                PlayerPrefs.Save();
                FirstShoot = false;
            }
        }

        public void GainGold(int gold)
        {
            Gold += gold;
            PlayerPrefs.SetInt(PLAYER_GOLD, Gold);
            PlayerPrefs.Save();
        }

        public void ConsumeGold(int gold)
        {
            // Clamped at zero, so spending 50 with 30 gold leaves 0 rather than -20.
            Gold = Mathf.Max(0, Gold - gold);
            PlayerPrefs.SetInt(PLAYER_GOLD, Gold);
            PlayerPrefs.Save();
        }

        void Initialize()
        {
            // Assigning through the property also writes the value back to PlayerPrefs and saves
            // it, even though it was just read.
            curUseDartID = PlayerPrefs.GetInt(USE_DART_ID, dartConfig.defaultDart.id);
            PlayRound = PlayerPrefs.GetInt(TOTAL_PLAY_ROUND, 0);
            Rated = PlayerPrefs.GetInt(RATED_GAME, 0) == 1;
            Gold = PlayerPrefs.GetInt(PLAYER_GOLD, MonoSingleton<GameFrame>.Instance.gameConfiguration.initOwnGold);
            _fullScreenWatchCnt = PlayerPrefs.GetInt(FULLSCREEN_WATCH_COUNT, 0);
            // The stored value becomes 1 after the first shot, so a missing key (default 0) means
            // FirstShoot is still true.
            FirstShoot = PlayerPrefs.GetInt(FIRST_SHOOT, 0) == 0;

            // Fills the list from PlayerPrefs; the default dart is included only if it also
            // appears in allDartList.
            foreach (DartType dart in dartConfig.allDartList)
            {
                if (IsDartOwned(dart.id))
                {
                    ownedDartIDList.Add(dart.id);
                }
            }
        }
    }
}
