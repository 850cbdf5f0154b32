/*
 * Shell with lifecycle hooks for load, start and close, plus screen registration and lookup by
 * name.
 */
using Cylavel.HMI.Skin;


namespace Cylavel.HMI.Controls {
	public interface IHmiShellEngine : IHmiShell {
		void OnLoad();
		void OnStart();
		void OnClose();

		HmiScreen FindScreen(string screenName);
		void AddScreen(HmiScreen screen);
	}
}
