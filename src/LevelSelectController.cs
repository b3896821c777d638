using System;
using System.Linq;
using System.Collections.Generic;
using TELRATEC.APB.Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;



/// <summary>
/// Builds a vertical wrap-around menu from the direct children and loads the level for the selected
/// button when the primary action is pressed.
/// </summary>
public class LevelSelectController : MonoBehaviour 
{
	IInputController input;
	List<Selectable> menuItems; // Menu items
	[SerializeField] EventSystem eventSystem;
	/// <summary>
	/// Minimum seconds between two moves, so a held stick steps through the menu instead of moving
	/// every frame.
	/// </summary>
	[SerializeField] float timeBetweenNavigationMoves; // controls the speed of joystic/d-pad navigation 
	float timeOfLastNavMove;
	public string level1Scene, level2Scene, level3Scene;

	Vector2 lastInput = Vector2.zero;

	void Start () 
	{
		menuItems = new List<Selectable> ();
		SetupNav ();

		input = Singleton<InputController>.Instance;
		// Registered after SetupNav so a selection already exists when the first press arrives.
		input.Pressed[InputCodes.ActionPrimary] = LoadScene;
	}

	void OnDestroy()
	{
		input.Pressed[InputCodes.ActionPrimary] -= LoadScene;
	}


	/// <summary>
	/// Searches for selectables in the menu, chreates a list of said items, 
	/// Creates a chain of navigation between items and selects one of them 
	/// </summary>
	void SetupNav()
	{
		// Find all objects and create 'vertical' navigation 
		FindSelectableObjects();
		// Navigation must be built before anything is selected, because updateSelected follows
		// selectOnUp and selectOnDown.
		CreateMenuItemLoopingList ();

		// Set the inital selected object to the last interactable object found on the list
		if (menuItems.Count > 0) 
		{
			// Starts on the last interactable item; if none is interactable it falls back to the
			// first item.
			Selectable initialSelectable = menuItems.LastOrDefault (e => e.interactable);
			if (initialSelectable != null) 
			{
				eventSystem.SetSelectedGameObject (initialSelectable.gameObject,new BaseEventData(eventSystem));
			} 
			else 
			{
				eventSystem.SetSelectedGameObject (menuItems [0].gameObject, new BaseEventData(eventSystem));
			} 
		}
	}

	/// <summary>
	/// Searches for all Selectable objects, derived from UI.Selectable 
	/// </summary>
	void FindSelectableObjects()
	{
		// Iterate through all child objects to find selectables
		foreach (Transform child in this.gameObject.transform)
		{
			// Only direct children are searched, so nested selectables are not part of the menu.
			Selectable selectable = child.GetComponent<Selectable>();
			if(selectable!=null)
			{
				menuItems.Add(selectable);
			}
		}
	}
	/// <summary>
	/// Sets up the navigation, items loop around, so the last up is the first down and viceversa. 
	/// </summary>
	void CreateMenuItemLoopingList()
	{
		for (int i = 0; i < menuItems.Count; i++)
		{
			Selectable[] neighborItems = FindNeighborItems (i);
			Selectable selectableBelow = neighborItems[0];
			Selectable selectableAbove = neighborItems[1];

			Navigation nav = new Navigation {
				mode = Navigation.Mode.Explicit,
				selectOnUp = selectableAbove,
				selectOnDown = selectableBelow
			};
			menuItems [i].navigation = nav;
		}
	}

	/// <summary>
	/// Finds the item above and the item below in the list 
	/// <returns> array containing 2 items. First item below, second above </returns>
	/// </summary>
	Selectable[] FindNeighborItems(int index)
	{
		// Wraps at both ends: with 3 items, index 2 gets 0 below it and index 0 gets 2 above it. A
		// single item is its own neighbour.
		int indexBelow = index + 1;
		int indexAbove = index - 1;

		indexBelow %= menuItems.Count;
		indexAbove = indexAbove < 0 ? menuItems.Count - 1 : indexAbove;

		Selectable selectableBelow = menuItems [indexBelow];
		Selectable selectableAbove = menuItems [indexAbove];

		return new Selectable[] {selectableBelow, selectableAbove};
	}

	// Update is called once per frame
	void Update () 
	{
		updateSelected ();
	}

	/// <summary>
	/// Updates the selection depending on which directionals are being used
	/// </summary>
	void updateSelected()
	{
		// Grab input
		IInputController currentInput = Singleton<InputController>.Instance;
		float x = currentInput.GetValue(InputCodes.ActionMoveHorizontal);
		float y = currentInput.GetValue(InputCodes.ActionMoveVertical);
		// Vertical is stored inverted; lastInput is only written here.
		lastInput.Set (x, -y);

		// Grab the active (selected object)
		GameObject activeSelectedObject = eventSystem.currentSelectedGameObject;

		// Change the selection according to user input
		float currentTime = Time.time;
		// A move needs a selection to move from, the cooldown to have passed and a stick deflection
		// of at least 0.5 in either direction.
		if (activeSelectedObject != null && currentTime - timeOfLastNavMove > timeBetweenNavigationMoves && Math.Abs (y) >= 0.5) 
		{
			timeOfLastNavMove = currentTime;
			// if up or down pressed on the control...
			if (y >= 0.5) 
			{
				eventSystem.SetSelectedGameObject(activeSelectedObject.GetComponent<Selectable> ().navigation.selectOnUp.gameObject);
			} 
			else if (y <= -0.5) 
			{
				eventSystem.SetSelectedGameObject(activeSelectedObject.GetComponent<Selectable> ().navigation.selectOnDown.gameObject);
			}
		}
	}

	void LoadScene(InputCodes codes)
	{
		GameObject hoveredItem = eventSystem.currentSelectedGameObject;
		// A click on empty space clears the selection, and then there is no level to load.
		if(hoveredItem == null){
			return;
		}

		// The level is picked by the selected object's tag, so every menu button needs Button1,
		// Button2 or Button3 as its tag.
		if(hoveredItem.tag == "Button1"){
			Debug.Log("Button 1 pressed");
			GameCore core = Singleton<GameCore>.Instance;
			core.LoadLevel(level1Scene);
		}else if(hoveredItem.tag == "Button2"){
			Debug.Log("Button 2 pressed");
			GameCore core = Singleton<GameCore>.Instance;
			core.LoadLevel(level2Scene);
		}else if(hoveredItem.tag == "Button3"){
			Debug.Log("Button 3 pressed");
			GameCore core = Singleton<GameCore>.Instance;
			core.LoadLevel(level3Scene);
		}else{
			Debug.Log ("uknown pressed");
		}
	}
}
