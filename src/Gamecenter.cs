/*
 * Tracks Game Center sign-in in m_is_auth and shows leaderboards or reports scores only while it
 * is true. Authentication completes asynchronously, so calls made before the callback fires are
 * skipped without notice.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Gamecenter {
	protected static bool m_is_auth = false;

	public static void init() {
		// Reset first so a repeated init counts as signed out until the new result arrives.
		m_is_auth = false;
		Social.localUser.Authenticate((bool success) => {
			if (success) {
				string userInfo = "Username: " + Social.localUser.userName +
					"\nUser ID: " + Social.localUser.id +
					"\nIsUnderage: " + Social.localUser.underage;
				m_is_auth = true;

			}
			else {
				m_is_auth = false;
			}

		});
	}

	public static void showLeaderboard(string leaderboard_type) {
		if (m_is_auth) {
			Social.ShowLeaderboardUI ();
		}
	}

	public static void reportScore(string leaderboard_type, int score) {
		if (m_is_auth) {
			Social.ReportScore (score, leaderboard_type, (bool success) => {
				
			});
		}
	}

}
