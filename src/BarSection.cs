/*
 * Shows one of four coloured child objects to match a state; val is stored without touching the
 * visuals.
 */
using UnityEngine;

public class BarSection : MonoBehaviour
{
	public GameObject black;
	public GameObject red;
	public GameObject yellow;
	public GameObject green;

	private float _val;
	private State _state;

    public float val
    {
        get { return _val; }
        set { _val = value; }
    }

	public State state
	{
		get { return _state; }
		set
		{
			// Each assignment leaves exactly one of the four objects active; until state is first
			// set, they keep their scene setting.
			_state = value;
			black.SetActive(_state == State.Black);
			red.SetActive(_state == State.Red);
			yellow.SetActive(_state == State.Yellow);
			green.SetActive(_state == State.Green);
		}
	}

	public enum State
	{
		Black,
		Red,
		Yellow,
		Green
	}
}
