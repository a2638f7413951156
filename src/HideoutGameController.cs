/*
 * Runs the hideout scene on top of BaseGameController. Init hooks handlers to the sight switches
 * and the gun cabinet, hides the player HUD and stops the player from walking, and after a
 * finished level enables the listed weapon colliders and hides the listed objects. Picking a gun
 * stores it in GameConfig and equips the player. Activating the load button reports a level-start
 * event and loads the level selected in the toggle group. The controller button opens the joystick
 * setup.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class for hideout/home gameplay, created for additional controls
/// </summary>
public class HideoutGameController : BaseGameController {
	/// <summary>
	/// Load level sight switch
	/// </summary>
	public SightSwitch LoadLevelButton;
	/// <summary>
	/// Load level toggle group
	/// </summary>
	public ToggleGroup LevelSelectToggleGroup;
	/// <summary>
	/// change setting controller button
	/// </summary>
	public SightSwitch ChangeSettingControllerButton;
	/// <summary>
	/// Gun cabinet, which allow change weapon
	/// </summary>
	public GunCabinet GunCabinet;
	public List<Collider> enableWeapons;
	public List<GameObject> disableGO;
	public SightToggle MapMarker;
	
	/// <summary>
	/// The load hideout.
	/// </summary>
	public SightSwitch LoadHideout;
	public GameObject ControllerSettingsVizual;
	public SettingsJoystickInput ControllerSettings;
	private string nextLevelId = string.Empty;
	
	/// <summary>
	/// Class initialization
	/// </summary>
	protected override void Init() {
		base.Init();
		
		// The exit handler is attached only when both the button and the toggle group exist,
		// because OnExitHideout reads the group's CurrentId.
		if (LoadLevelButton != null) {
			if (LevelSelectToggleGroup != null) {
				LoadLevelButton.onActivatedEvent += OnExitHideout;
			} else {
				Debug.LogWarning("LevelSelectToggleGroup is null, won't be able to leave");
			}
		} else {
			Debug.LogWarning("LoadLevelButton is null, won't be able to leave");
		}
		if(ChangeSettingControllerButton!= null){
			ChangeSettingControllerButton.onActivatedEvent += OnChangeController;
		}else{
			print(" No Controller Setting Button");
		}
		if (GunCabinet != null) {
			GunCabinet.onGunPicked += OnGunPicked;
		} else {
			Debug.LogWarning("GunCabinet is null, won't be able to switch weapons!");
		}
		if (Player != null) {
			Player.SetHUDVisibility(false);
			// MoveController is disabled so the player stays in place in the hideout.
			if(Player.GetComponent<MoveController>()!=null) Player.GetComponent<MoveController>().enabled = false;
		}

		if (LoadHideout != null) {
			LoadHideout.TriggerDisabled = true;
		}

		// When GameConfig.finishLevel is set, every collider in enableWeapons is enabled and every
		// object in disableGO is deactivated.
		if(GameConfig.finishLevel){
			foreach(Collider c in enableWeapons){
				c.enabled = true;
			}
			foreach(GameObject go in disableGO){
				go.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Raises the gun picked event
	/// </summary>
	/// <param name="gun">Gun</param>
	private void OnGunPicked(WeaponType gun) {
		if (Player != null) {
			// The weapon goes into GameConfig before the player is equipped, and OnExitHideout
			// sends that stored weapon with the level start.
			GameConfig.CurrentWeapon = gun;
			Player.SetWeapon(gun);
		}
	}
	
	/// <summary>
	/// Raises the exit hideout event
	/// </summary>
	private void OnExitHideout() {
		if (LevelSelectToggleGroup != null) {		
			// Event payload order: selected level id, an empty second value, then the current
			// weapon's enum name.
			string[] eventValues = {LevelSelectToggleGroup.CurrentId,string.Empty,GameConfig.CurrentWeapon.ToString()};
			Debug.Log(LevelSelectToggleGroup.CurrentId);
			Assets.FibrumAPI.Scripts.FibrumAPIEvents.Instance.SendCustomEvent(Assets.FibrumAPI.Scripts.FibrumAPIEvents.EventType.LevelStart, eventValues, string.Empty);
			Loader.LoadLevel(LevelSelectToggleGroup.CurrentId);
		}
	}

	private void OnChangeController(){
		ControllerSettings.sightSwitch = ChangeSettingControllerButton;


		// Setup is configured only when InitializeJoystickSetup returns true, binding the
		// Vertical1 axis to forward, the Horizontal1 axis to right and button A to fire.
		if (FibrumInput.InitializeJoystickSetup()) {
			FibrumInput.joystickSetupGO.ClearControls();
			FibrumInput.joystickSetupGO.SetTitle("Setup joystick input");
			FibrumInput.joystickSetupGO.SetControl(FibrumInput.Axis.Vertical1, true, "FORWARD\nChoose joystick axis to move forward", null);
			FibrumInput.joystickSetupGO.SetControl(FibrumInput.Axis.Horizontal1, true, "RIGHT\nChose joystick axis to move right", null);
			FibrumInput.joystickSetupGO.SetControl(FibrumInput.Button.A, "Chose button for fire", null);
			FibrumInput.joystickSetupGO.StartSetup();
		}

				// The switch is deactivated whether or not the joystick setup started.
				ControllerSettings.sightSwitch.Active = false;
	}

	/// <summary>
	/// Removes the exit and gun handlers added in Init.
	/// </summary>
	private void OnDestroy() {
		if (LoadLevelButton != null) {
			LoadLevelButton.onActivatedEvent -= OnExitHideout;
		}
		if (GunCabinet != null) {
			GunCabinet.onGunPicked -= OnGunPicked;
		}
	}
}
