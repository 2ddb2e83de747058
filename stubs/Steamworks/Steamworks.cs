// Stand-in for Steamworks.NET (Steamworks): a sign-in and store service that is not here: Init fails, no controller is reported, no DLC is owned, stats and achievements are refused, callbacks never fire.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }
    }

    public struct InputHandle_t
    {
    }

    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    public struct NumberOfCurrentPlayers_t
    {
        public byte m_bSuccess;
        public int m_cPlayers;
    }

    /// <summary>
    /// Holds only some of Steamworks.NET's members, in a different order, so the names match the
    /// real enum but the numeric values do not.
    /// </summary>
    public enum ESteamInputType
    {
        k_ESteamInputType_Unknown,
        k_ESteamInputType_PS3Controller,
        k_ESteamInputType_PS4Controller,
        k_ESteamInputType_PS5Controller,
        k_ESteamInputType_SwitchJoyConPair,
        k_ESteamInputType_SwitchJoyConSingle,
        k_ESteamInputType_SwitchProController
    }

    public static class SteamAPI
    {
        public static bool Init()
        {
            return false;
        }
    }

    public static class SteamInput
    {
        public static bool Init()
        {
            return false;
        }

        public static void RunFrame()
        {
        }

        public static int GetConnectedControllers(InputHandle_t[] handlesOut)
        {
            return 0;
        }

        public static ESteamInputType GetInputTypeForHandle(InputHandle_t inputHandle)
        {
            return ESteamInputType.k_ESteamInputType_Unknown;
        }
    }

    public static class SteamApps
    {
        static readonly HashSet<uint> owned = new HashSet<uint>();

        public static bool BIsDlcInstalled(AppId_t appID)
        {
            return owned.Contains(appID.m_AppId);
        }

        // Only for a test's own call: marks a DLC as owned or not owned.
        public static void SetOwnedForTest(AppId_t appID, bool isOwned = true)
        {
            if (isOwned)
            {
                owned.Add(appID.m_AppId);
            }
            else
            {
                owned.Remove(appID.m_AppId);
            }
        }
    }

    public static class SteamUserStats
    {
        public static bool GetStat(string pchName, out int pData)
        {
            pData = 0;
            return false;
        }

        public static bool SetStat(string pchName, int nData)
        {
            return false;
        }

        public static bool SetAchievement(string pchName)
        {
            return false;
        }

        public static bool StoreStats()
        {
            return false;
        }
    }

    public sealed class Callback<T>
    {
        /// <summary>
        /// The handler is dropped here, while Steamworks.NET keeps it and calls it from
        /// SteamAPI.RunCallbacks for each matching event.
        /// </summary>
        public static Callback<T> Create(Action<T> func)
        {
            return new Callback<T>();
        }
    }

    public sealed class CallResult<T>
    {
        public static CallResult<T> Create(Action<T, bool> func)
        {
            return new CallResult<T>();
        }
    }
}
