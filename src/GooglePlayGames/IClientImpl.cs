/*
 * Declares platform hooks used by the Google Play Games code: building a platform configuration
 * and a token client, fetching player stats through a native API client pointer, and placing
 * popups by Gravity.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Nearby;  
using GooglePlayGames.Native;
using UnityEngine;

namespace GooglePlayGames
{
	internal interface IClientImpl
	{
		GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);
		TokenClient CreateTokenClient(bool reset);
		void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
		void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
	}
}
