namespace TalroDor
{
using UnityEngine;

	/// <summary>
	/// This class is used to open the "More Games" page
	/// </summary>
	public class OpenMoreGames: MonoBehaviour
	{
		/// <summary>
		/// Public so a Button's OnClick list can call it; nothing here registers it.
		/// </summary>
		public void OnClicked ()
		{
			Application.OpenURL("http://moregames.example/");
		}

		void OnDestroy()
		{
		}

	}
}
