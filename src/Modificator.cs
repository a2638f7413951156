/*
 * Describes one timed change to a value, currently speed, applied by adding or multiplying.
 * Disabling it makes Apply hand back its input unchanged.
 */
using UnityEngine;

public class Modificator {

	public enum Action {
		Add,
		Multiply
	}

	public enum Type {
		Speed
	}

	public Modificator(Type type_, Action action_, float data_, float lifeTime_) {
		type = type_;
		action = action_;
		_data = data_;
		_lifeTime = lifeTime_;
	}

	public Type type;

	public Action action;

	private float _data;

	private float _lifeTime;

	private bool _enabled = true;

	public float lifeTime {
		get {
			return _lifeTime;
		}
		set {
			// The lifetime stays frozen while the modifier is disabled.
			if(_enabled) {
				_lifeTime = value;
			}
		}
	}

	public float data {
		get {
			if(_enabled) {
				return _data;
			}else {
				// Returns identity values, adding 0 or multiplying by 1, so 4 stays 4. When
				// enabled, Multiply 1.5 turns 4 into 6.
				return action == Action.Add ? 0 : 1;
			}
		}
		set {
			_data = value;
		}
	}

	public float Apply(float currentData) {
		return action == Action.Add ? currentData + data : currentData * data;
	}
	
	public bool enabled {
		get {
			return _enabled;
		}
		set {
			_enabled = value;
		}
	}
}
