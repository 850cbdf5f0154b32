/*
 * Keeps the operator's place in a tree of menu groups and screens and reports each move through
 * three events. The constructor walks the whole tree once. On the way it sets each item's Parent,
 * builds a screen for each menu screen through ScreenFactory, adds that screen to the shell and
 * notes the home and status-log screens. Navigation goes through Selection, which passes a group
 * to SelectedMenu and a screen to SelectedScreen. Both setters fire only on a change, and a menu
 * change rebuilds NavigationPath first, so the path event comes before the menu event.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.HMI.Controls;
using Cylavel.HMI.Menu;

namespace Cylavel.HMI
{
    class ScreenNavigation : DisposableBase
    {
        #region Private Attributes
        IHmiShellEngine _shell;
        HmiMenuGroup _root;
        HmiMenuGroup _selectedMenu;
        HmiMenuScreen _selectedScreen;
        HmiMenuScreen _homeScreen;
        HmiMenuScreen _statusScreen;
        /// <summary>
        /// Last value given to Selection; Back and GoToScreen change the current menu or screen
        /// without updating it.
        /// </summary>
        HmiMenuItem _selection;
        string _navPath;
        #endregion

        #region Public Attributes
        public EventHandler OnNewScreenSelection;
        public EventHandler OnNewMenuSelection;
        public EventHandler OnNavigationPathChanged;
        #endregion

        #region Constructor(s) and Destructor
        public ScreenNavigation(IHmiShellEngine shell, HmiMenuRoot menu)
        {
            _shell = shell;
            // The root is not selected here, so Reset or GoHome must run before Back, which reads
            // _selectedMenu.
            _root = initAppMenu(menu) as HmiMenuGroup ;
        }
        #endregion

        #region Public Properties
        public string NavigationPath
        {
            get
            {
                return _navPath;
            }

            private set
            {
                if (_navPath != value)
                {
                    _navPath = value;
                    EventsHelper.FireEvent(OnNavigationPathChanged, this, EventArgs.Empty);
                }
            }
        }
        public HmiMenuScreen SelectedScreen
        {
            get 
            {
                return _selectedScreen;    
            }

            private set
            {
                if (_selectedScreen != value)
                {
                    _selectedScreen = value;
                    EventsHelper.FireEvent(OnNewScreenSelection, this, EventArgs.Empty);
                }
            }
        }
        public HmiMenuGroup SelectedMenu
        {
            get
            {
                return _selectedMenu;
            }

            private set
            {
                if (_selectedMenu != value)
                {
                    _selectedMenu = value;
                    NavigationPath = getNavigationPath();
                    EventsHelper.FireEvent(OnNewMenuSelection, this, EventArgs.Empty);
                }
            }
        }
        public HmiMenuItem Selection
        {
            get
            {
                return _selection;
            }

            set
            {
                _selection = value;
                if (value is HmiMenuGroup)
                {
                    SelectedMenu = (HmiMenuGroup)value;
                }
                else if (value is HmiMenuScreen)
                {
                    SelectedScreen = (HmiMenuScreen)value;
                }
            }
        }
        #endregion

        #region Public Methods
        public void Reset()
        {
            // Clearing first makes the root count as new, so the path and menu events fire even if
            // the root was already selected.
            _selectedMenu = null;
            _selection = null;
            Selection = _root;
        }
        public void Back()
        {
            // At the root nothing changes, and in every case Selection keeps its old value.
            if (_selectedMenu.Parent != null)
            {
                SelectedMenu = _selectedMenu.Parent;
            }
        }
        public void GoHome()
        {
            // Selecting the root first leaves the path as "> Home ". If no home screen was found,
            // the second line only sets Selection to null and SelectedScreen stays as it was.
            Selection = _root;
            Selection = _homeScreen;
        }
        public void GoStatus()
        {
            Selection = _statusScreen;
        }
        public void GoToScreen(string screenName)
        {
            // The wrapper is a new item outside the tree, so it never equals the current screen
            // and OnNewScreenSelection fires whenever the name is found, even for the screen
            // already shown.
            HmiMenuScreen screen = new HmiMenuScreen();
            screen.Screen = _shell.FindScreen(screenName);
            if (screen.Screen != null)
            {
                SelectedScreen = screen;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Prepends each label from the selected menu up to, but not including, _root, then Home:
        /// root &gt; Settings &gt; Network gives "&gt; Home &gt; Settings &gt; Network ". The walk
        /// stops only at _root, so the selected menu must lie under it.
        /// </summary>
        private string getNavigationPath()
        {
            StringBuilder sb = new StringBuilder();
            HmiMenuItem parent = _selectedMenu;
            while ( parent != _root)
            {
                sb.Insert(0, string.Format("> {0} ", parent.Label));
                parent = parent.Parent;
            }
            sb.Insert(0, string.Format("> {0} ", "Home"));
            
            return sb.ToString();
        }
        private HmiMenuItem initAppMenu(HmiMenuItem item)
        {
            if (item is HmiMenuScreen)
            {
                // Lets the message loop run between screen creations, which all happen inside the
                // constructor.
                Application.DoEvents();
                HmiMenuScreen menuScreen = (HmiMenuScreen)item;
                HmiScreen screen = ScreenFactory.GetScreen(item.Id, _shell, item.Label);
                if (screen != null)
                {
                    // Ids match case-insensitively. Any id starting with home marks the home
                    // screen, only exactly statuslog marks the status screen, and the last match
                    // visited wins.
                    string id = menuScreen.Id.ToLower();
                    if (id.StartsWith("home"))
                    {
                        _homeScreen = menuScreen;
                    }
                    else if (id.Equals("statuslog"))
                    {
                        _statusScreen = menuScreen;
                    }
                    menuScreen.Screen = screen;
                    _shell.AddScreen(screen);
                    return item;
                }
                // The item stays in the tree without a Screen, because the recursive callers
                // ignore this return value.
                return null;
            }
            else
            {
                // Anything that is not a screen is treated as a group; a group's screens are
                // visited before its subgroups.
                HmiMenuGroup g = (HmiMenuGroup)item;
                foreach (HmiMenuScreen ms in g.Screens)
                {
                    ms.Parent = g;
                    initAppMenu(ms);
                }

                foreach (HmiMenuItem mg in g.Groups)
                {
                    mg.Parent = g;
                    initAppMenu(mg);
                }
                return g;
            }
        }
        #endregion
    }
}
