/*
 * Signs the local user in to the platform game services at startup and shows the leaderboard set
 * in the inspector. GameController reads the same identifier to report scores. Both callbacks only
 * log, and only in debug builds.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class GameServicesController : MonoSingleton<GameServicesController>
{
    [SerializeField]
    private string _leaderboardID;

    public string LeaderboardID
    {
        get
        {
            return _leaderboardID;
        }
    }
    
    protected override void Awake()
    {
        base.Awake();
        

        // Sign-in is tried once, in Awake. If it fails, RaceEnd skips score reporting because it
        // checks IsAuthenticated.
        NPBinding.GameServices.LocalUser.Authenticate((bool _success, string _error) => {
			if (_success){
				if (Debug.isDebugBuild)
				{
					Debug.Log("GameServicesController: Sign-In Successfully");
				}
				
                if (Debug.isDebugBuild)
				{
					Debug.Log("GameServicesController: Local User Details : " + NPBinding.GameServices.LocalUser.ToString());
				}
			}
			else{
                if (Debug.isDebugBuild)
                {
                    Debug.Log("GameServicesController: Sign-In Failed with error " + _error);
                }
			}
		});
    }

    public void ShowLeaderboard()
    {
        // Opens the all-time leaderboard. The callback runs when the view is dismissed and
        // receives any error.
        NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(_leaderboardID, eLeaderboardTimeScope.ALL_TIME, _error => {
			if (Debug.isDebugBuild)
			{
				Debug.Log("GameServicesController: Leaderboard view dismissed.");
			}
			
            if (Debug.isDebugBuild)
			{
				Debug.Log(string.Format("GameServicesController: Error= {0}.", _error));
			}
		});
    }
}
