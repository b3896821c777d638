using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATEC.APB.Menu
{
    /// <summary>
    /// This class allows for navigation of menus via the arrow keys
    /// Just attach to a parent object that has all of your desired menu options as children
    /// </summary>
    public class MenuController : MonoBehaviour
    {
        List<Selectable> menuItems;
    
        [SerializeField] float timeBetweenNavigationMoves;
    
        float timeOfLastNavMove;
    
        /// <summary>
        /// Should the navigation wrap around the end of the submenu
        /// </summary>
        [SerializeField] bool isLooped;
    
        /// <summary>
        /// Sets whether this submenu is Horizontal, Verticle or TwoDimentional
        /// </summary>
        [SerializeField] MenuState menuType;
    
        enum MenuState
        {
            Horizontal,
            Vertical,
            TwoDimensional
        }
    
        void Start()
        {
            menuItems = new List<Selectable>();
            SetupNav();
        }
    
        /// <summary>
        /// Populates the MenuItem list and assigns the navigation between its items
        /// </summary>
        void SetupNav()
        {
            FindSelectableObjects();
            CreateMenuList();
        }
    
        #region Setup Methods
        /// <summary>
        /// Populates the list of selectable items in the submenu
        /// </summary>
        void FindSelectableObjects()
        {
            foreach (Transform child in this.gameObject.transform)
            {
                Selectable item = child.GetComponent<Selectable>();
                if (item != null)
                {
                    menuItems.Add(item);
                }
            }
            // Items are sorted left to right by world x, so child order in the hierarchy does not
            // affect navigation order.
            menuItems.Sort((a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
        }

        void CreateMenuList()
        {
            if (menuType == MenuState.Horizontal)
            {
                for (int i = 0; i < menuItems.Count; i++)
                {
                    //Get next and previous items to set navigation
                    Selectable[] neighbors = FindNeighborItems(i);

                    // A missing neighbour falls back to the item itself, so pressing past either
                    // end of an unlooped row keeps the current selection.
                    Selectable right = neighbors[0] ?? menuItems[i];
                    Selectable left = neighbors[1] ?? menuItems[i];

                    //Assign new navigation
                    Navigation newNav = new Navigation()
                    {
                        mode = Navigation.Mode.Explicit,
                        selectOnLeft = left,
                        selectOnRight = right
                    };
                    menuItems[i].navigation = newNav;
                }
            }
            else if (menuType == MenuState.Vertical)
            {
                // Sorted bottom to top by y, then reversed, so the list runs top to bottom and
                // down moves to the next item below.
                menuItems.Sort((a, b) => a.transform.position.y.CompareTo(b.transform.position.y));
                menuItems.Reverse();
                for (int i = 0; i < menuItems.Count; i++)
                {
                    Selectable[] neighbors = FindNeighborItems(i);

                    Selectable down = neighbors[0] ?? menuItems[i];
                    Selectable up = neighbors[1] ?? menuItems[i];

                    //Assign new navigation
                    Navigation newNav = new Navigation()
                    {
                        mode = Navigation.Mode.Explicit,
                        selectOnUp = up,
                        selectOnDown = down
                    };
                    menuItems[i].navigation = newNav;
                }
            }
            else // TwoDimentional navigation
            {
                // Columns come from distinct x values and rows from descending y, so index 0 in
                // each column is the topmost item.
                Selectable[][] menuMatrix = GenerateMatrix();
                for (int x = 0; x < menuMatrix.Length; x++)
                {
                    for (int y = 0; y < menuMatrix[x].Length; y++)
                    {
                        Selectable left = null;
                        Selectable right = null;
                        Selectable down = null;
                        Selectable up = null;
    
                        if (isLooped)
                        {
                            left = x == 0 ? ItemAt(menuMatrix[menuMatrix.Length - 1], y) : ItemAt(menuMatrix[x - 1], y);
                            right = x >= menuMatrix.Length - 1 ? ItemAt(menuMatrix[0], y) : ItemAt(menuMatrix[x + 1], y);
                            up = y == 0 ? menuMatrix[x][menuMatrix[x].Length - 1] : menuMatrix[x][y - 1];
                            down = y >= menuMatrix[x].Length - 1 ? menuMatrix[x][0] : menuMatrix[x][y + 1];
                        }
                        else
                        {
                            left = x == 0 ? menuMatrix[x][y] : ItemAt(menuMatrix[x - 1], y);
                            right = x >= menuMatrix.Length - 1 ? menuMatrix[x][y] : ItemAt(menuMatrix[x + 1], y);
                            up = y == 0 ? menuMatrix[x][y] : menuMatrix[x][y - 1];
                            down = y >= menuMatrix[x].Length - 1 ? menuMatrix[x][y] : menuMatrix[x][y + 1];
                        }
    
                        //Assign new navigation
                        Navigation newNav = new Navigation()
                        {
                            mode = Navigation.Mode.Explicit,
                            selectOnUp = up,
                            selectOnDown = down,
                            selectOnLeft = left,
                            selectOnRight = right
                        };
                        menuMatrix[x][y].navigation = newNav;
                    }
                }
            }
        }
    
        /// <summary>
        /// The item at this row of a column; a row past the end of a shorter column gives its last item.
        /// </summary>
        private static Selectable ItemAt(Selectable[] column, int row)
        {
            return column[System.Math.Min(row, column.Length - 1)];
        }

        private Selectable[][] GenerateMatrix()
        {
            List<float> xCoords = new List<float>();
            foreach (Selectable item in menuItems)
            {
                // Exact float equality groups columns, so items offset by even a tiny amount in x
                // form separate columns.
                if (!xCoords.Contains(item.transform.position.x))
                {
                    xCoords.Add(item.transform.position.x);
                }
            }
    
            Selectable[][] menuMatrix = new Selectable[xCoords.Count][];
            for (int i = 0; i < xCoords.Count; i++)
            {
                menuMatrix[i] = this.menuItems.Where(a =>
                     a.transform.position.x == xCoords.ElementAt(i)).ToArray();
                //Sort the y coords
                menuMatrix[i] = menuMatrix[i].OrderByDescending(a =>
                    a.transform.position.y).ToArray();
            }
            return menuMatrix;
        }
    
        /// <summary>
        /// Returns {next, previous}; null marks no neighbour. With 3 items and looping, index 2
        /// gives next 0 and index 0 gives previous 2.
        /// </summary>
        private Selectable[] FindNeighborItems(int index)
        {
            int nextItem = index + 1;
            int prevItem = index - 1;
            if (isLooped)
            {
                nextItem = nextItem % menuItems.Count;
                prevItem = prevItem < 0 ? menuItems.Count - 1 : prevItem;
            }
            else
            {
                // Unlooped, the last item has no next; prevItem is already -1 for the first item.
                nextItem = nextItem == menuItems.Count ? -1 : nextItem;
            }
            Selectable right = nextItem < 0 ? null : menuItems[nextItem];
            Selectable left = prevItem < 0 ? null : menuItems[prevItem];
    
            return new Selectable[2] { right, left };
        }   
        #endregion
    }
}
