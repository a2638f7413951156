/*
 * Adds nothing to World3DButton; it is only a separate component type.
 */
using UnityEngine;

public class GameMenuButton : World3DButton {

}
