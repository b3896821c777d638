/*
 * Contract for UI elements that can be shown with Display and removed with Hide.
 */
using UnityEngine;

public interface IUI {
    void Display();
    void Hide();
}
