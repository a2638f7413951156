/*
 * Maps game actions to Unity input axis and button names, keeps that map in an XML file in
 * persistent data, and forwards input each frame to public delegate fields that other components
 * subscribe to. Awake publishes the instance through LevelGameController.JousticController. Start
 * loads the map, or writes defaults when loading fails, then builds tables from action to handler.
 * Update polls every mapped name, sending axis values to the four axis delegates and press and
 * release events for Fire and TimeTrigger.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using XmlUtil;
public class JoysticController: MonoBehaviour {

	public enum buttonAndAxisKeys {
		ForwardBackMove,
		LeftRightMove,
		UpDownAim,
		LeftRightAim,
		Fire,
		Action,
		TimeTrigger}
	;

	/// <summary>
	/// The live mapping from action to Unity input name, and the only table Update reads input
	/// names from.
	/// </summary>
	public Dictionary<buttonAndAxisKeys,string> inputButtonsAndAxis;
	Dictionary<buttonAndAxisKeys,System.Action> buttonActionsDown;
	Dictionary<buttonAndAxisKeys,System.Action> buttonActionsUp;
	Dictionary<buttonAndAxisKeys,System.Action<float> > axisAction;

	public InputJoystic inputJoystic;

	/// <summary>
	/// Each delegate starts as an empty lambda, so invoking it with no subscribers does nothing
	/// instead of throwing.
	/// </summary>
	public System.Action onPunchDownKey = ()=>{};
	public System.Action onPunchUpKey = ()=>{};
	public System.Action onFireDownKey =()=>{};
	public System.Action onFireUpKey =()=>{};
	public System.Action ChangeMod1 =()=>{};
	public System.Action ChangeMod2 =()=>{};
	public System.Action ChangeMod3 =()=>{};
	public System.Action ChangeDirrection =()=>{};
	public System.Action<float>onAxisLX = (f)=>{};
	public System.Action<float>onAxisLY = (f)=>{};
	public System.Action<float>onAxisX = (f)=>{};
	public System.Action<float>onAxisY = (f)=>{};
	void Awake(){
		Init();
	}

	protected void Init(){
		// Subscribers such as JoysticLeftRightPattern reach the controller through this static;
		// the last instance to wake replaces it.
		LevelGameController.JousticController = this;
	}
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		Load();
		// The handlers wrap the delegate fields in lambdas, so subscriptions added later with +=
		// are still seen at call time.
		buttonActionsDown = new Dictionary<buttonAndAxisKeys, System.Action>(){{

				buttonAndAxisKeys.Fire,()=>{onFireDownKey();}
			},{
				buttonAndAxisKeys.TimeTrigger,()=>{PlayerHero.instance.TimeTrigger();}
			}
		};

		buttonActionsUp = new Dictionary<buttonAndAxisKeys, System.Action>(){{
				buttonAndAxisKeys.Fire,()=>{onFireUpKey();}
			},{
				buttonAndAxisKeys.TimeTrigger,()=>{PlayerHero.instance.TimeTrigger();}
			}
		};

		axisAction = new Dictionary<buttonAndAxisKeys, System.Action<float>>(){{
				buttonAndAxisKeys.LeftRightMove,(f)=>{onAxisLX(f);}
			},{
				buttonAndAxisKeys.ForwardBackMove,(f)=>{onAxisLY(f);}
			},{
				buttonAndAxisKeys.LeftRightAim,(f)=>{onAxisX(f);}
			},{
				buttonAndAxisKeys.UpDownAim,(f)=>{onAxisY(f);}
			}
		};
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		if(inputButtonsAndAxis!=null){
			foreach (KeyValuePair<buttonAndAxisKeys,string> e in inputButtonsAndAxis) {
				// For example ForwardBackMove maps to "Axis2" by default, so
				// Input.GetAxis("Axis2") goes to onAxisLY each frame; a key with no handler, such
				// as Action, is ignored.
				if(axisAction.ContainsKey(e.Key)) axisAction[e.Key](Input.GetAxis(e.Value));
				if(buttonActionsDown.ContainsKey(e.Key) && Input.GetButtonDown(e.Value)) buttonActionsDown[e.Key]();
				if(buttonActionsUp.ContainsKey(e.Key) && Input.GetButtonUp(e.Value)) buttonActionsUp[e.Key]();
			}
		}
	}
	/// <summary>
	/// Stores the dictionary as parallel lists for XmlUtility: keys[i] pairs with values[i].
	/// </summary>
	public struct InputJoystic{
		public List<buttonAndAxisKeys> keys;
		public List<string> values;
	}
	public void InputButtonsAndAxisToInputJoystic(){
		inputJoystic = new InputJoystic();
		inputJoystic.keys = new List<buttonAndAxisKeys>( );
		inputJoystic.values = new List<string>();
		foreach (KeyValuePair<buttonAndAxisKeys,string> e in inputButtonsAndAxis) {
			inputJoystic.keys.Add(e.Key);
			inputJoystic.values.Add(e.Value);
		}
	}

	public void InputJoysticToInputButtonsAndAxis(){
		inputButtonsAndAxis = new Dictionary<buttonAndAxisKeys, string>( );
		// Relies on both lists having the same length; a repeated key makes Dictionary.Add throw.
		for(int i =0;i<inputJoystic.keys.Count;i++){
			inputButtonsAndAxis.Add(inputJoystic.keys[i],inputJoystic.values[i]);
		}
	}
	public void Save(){
		InputButtonsAndAxisToInputJoystic();
		StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/JoysticButtonsAndAxis.sv");
		string xml = XmlUtility.Obj2XmlStr(inputJoystic);
		writer.Write(xml);
		writer.Close();
	}
	public void Load(){
		Debug.Log("loading input data");
		// Any exception, such as a missing file, unreadable XML or a repeated key, falls back to
		// StartSettings.
		try{
			StreamReader reader = new StreamReader(Application.persistentDataPath + "/JoysticButtonsAndAxis.sv");
			Debug.Log(Application.persistentDataPath + "/JoysticButtonsAndAxis.sv");
			string xml = reader.ReadToEnd();
			// Closed before the reading of the mapping can fail, so the fallback can write the file.
			reader.Close();
			inputJoystic = XmlUtility.XmlStr2Obj<InputJoystic>(xml);
			InputJoysticToInputButtonsAndAxis();
			Debug.Log("Data file found");
		}catch(System.Exception){
			Debug.Log("First joystic Data Load");
			StartSettings();
		}
	}

	void StartSettings(){
		inputJoystic = new InputJoystic();
		// Default mapping: left stick on Axis1 and Axis2, aim on Axis3 and Axis4, fire on Button7,
		// time trigger on Button8; Action has no default.
		inputButtonsAndAxis = new Dictionary<buttonAndAxisKeys, string>(){
			{buttonAndAxisKeys.ForwardBackMove,"Axis2"},
			{buttonAndAxisKeys.LeftRightMove,"Axis1"},
			{buttonAndAxisKeys.UpDownAim,"Axis4"}, 
			{buttonAndAxisKeys.LeftRightAim,"Axis3"},
			{buttonAndAxisKeys.Fire,"Button7"},
			{buttonAndAxisKeys.TimeTrigger,"Button8"}
		};
		// Saving here writes the file, so the next Load finds it.
		Save();


	}
}
