using System;
using Cylavel.Common;

namespace Cylavel.HMI {
    /// <summary>
    /// Event data for a change of the hmi security access level.
    /// </summary>
    public class AccessLevelChangedEventArgs : EventArgs {
        public readonly HmiSecurityAccess.Level OldLevel;
        public readonly HmiSecurityAccess.Level NewLevel;

        public AccessLevelChangedEventArgs(HmiSecurityAccess.Level oldLevel, HmiSecurityAccess.Level newLevel) {
            OldLevel = oldLevel;
            NewLevel = newLevel;
        }
    }

    /// <summary>
    /// Represents the hmi program security access level.
    /// </summary>
    public class HmiSecurityAccess {
        #region Security Pins
        /// <summary>
        /// Level One security pin.
        /// </summary>
        const int PinOne = 929;

        /// <summary>
        /// Level Two security pin.
        /// </summary>
        const int PinTwo = 650;

        /// <summary>
        /// Level One Special pin.
        /// </summary>
        const int PinSpecial = 717;
        #endregion

        /// <summary>
        /// Time in minutes to timeout of the security.
        /// </summary>
        const int LogOutTimeoutMin = 30;

        /// <summary>
        /// Represents the levels of hmi security access.
        /// </summary>
        public enum Level {
            /// <summary>
            /// Special is 100, so ordered comparisons rank it above Two.
            /// </summary>
            Zero = 0,
            One = 1,
            Two = 2,

            /// <summary>
            /// Level one or Level two.
            /// </summary>
            Special = 100
        }

        HmiSecurityAccess.Level accessLevel = DefaultAccessLevel;
        DateTime loginStart;
        TimeSpan loginTimeout = TimeSpan.FromMinutes(LogOutTimeoutMin);

        /// <summary>
        /// Raised when a new access level is entered.
        /// </summary>
        public event EventHandler<AccessLevelChangedEventArgs> OnAccessLevelChanged;        

        public HmiSecurityAccess() {}

        /// <summary>
        /// Invalid pin number exception.
        /// </summary>
        public class AccessDeniedException : ApplicationException {
            public readonly int InvalidPin;

            public AccessDeniedException(int pin, string message) : base(message) {
                InvalidPin = pin;
            }            
        }

        public static HmiSecurityAccess.Level DefaultAccessLevel {
            get { return HmiSecurityAccess.Level.Zero; }
        }               

        /// <summary>
        /// The current active access level.  An event is raised on change.
        /// </summary>
        public HmiSecurityAccess.Level ActiveLevel {
            get { return accessLevel; }
            private set {
                // Only a real change restarts the timer and raises the event. Logging in again at
                // the level already held leaves the timeout running; RestartTimeout covers that
                // case.
                if (accessLevel != value) {
                    Level old = accessLevel;
                    accessLevel = value;
                    loginStart = DateTime.Now;
                    // The event fires after the new level is stored, so handlers that read
                    // ActiveLevel see the new value.
                    EventsHelper.FireEvent(OnAccessLevelChanged, this, new AccessLevelChangedEventArgs(old, accessLevel));
                }
            }
        }

        /// <summary>
        /// Immediately logs off to default access level.
        /// </summary>
        public void LogOff() {            
            ActiveLevel = DefaultAccessLevel;
        }

        /// <summary>
        /// Sets the active level with the pin number.
        /// </summary>
        /// <param name="pin"></param>
        /// <returns></returns>
        public HmiSecurityAccess.Level LogIn(int pin) {
            switch (pin) {
                case PinOne:
                    ActiveLevel = HmiSecurityAccess.Level.One;
                    break;
                case PinTwo:
                    ActiveLevel = HmiSecurityAccess.Level.Two;
                    break;
                case PinSpecial:
                    ActiveLevel = HmiSecurityAccess.Level.Special;
                    break;
                // A rejected pin throws without touching the current level. It does not log off.
                default:
                    throw new AccessDeniedException(pin, "Invalid PIN");
            }

            return ActiveLevel;
        }

        /// <summary>
        /// Validates the active log in, logs off if timeout has expired.
        /// </summary>
        public void ValidateActiveLevel() {
            // Level Zero never expires. Higher levels are reached only through the ActiveLevel
            // setter, which sets loginStart, so the unset value is never compared here. For
            // example, a login at 10:00 survives a check at 10:30:00 and is dropped at 10:30:01.
            if (ActiveLevel > Level.Zero && DateTime.Now - loginStart > loginTimeout) {
                LogOff();
            }
        }

        /// <summary>
        /// Extends the timeout beyond the current limit.
        /// </summary>
        public void RestartTimeout() {
            loginStart = DateTime.Now;
        }

        /// <summary>
        /// Changes the access level without pin verification, debug builds only.
        /// </summary>
        /// <param name="newLevel">Level to change to.</param>
        [System.Diagnostics.Conditional("DEBUG")]
        public void ChangeAccessLevel(HmiSecurityAccess.Level newLevel) {
            // Calls to this method are removed from callers built without the DEBUG symbol.
            ActiveLevel = newLevel;
        }
    }
}
