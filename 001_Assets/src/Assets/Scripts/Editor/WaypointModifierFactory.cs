/*
 * Maps WaypointModifierType values to modifier instances for deserialization: GetInstance rebuilds
 * one from a stored integer, GetSerializableType reads the integer back, and GetTypes names None
 * and CaveLighting.
 */
using System.Collections.Generic;
using Dortanor.Data;

public class WaypointModifierFactory : IDataSerializableFactory  {
	private static WaypointModifierFactory factory = new WaypointModifierFactory();
	public static WaypointModifierFactory Instance {
		get {return factory;}
	}

	public WaypointModifier GetGenerator(WaypointModifierType type) {
		switch (type) {
		case WaypointModifierType.CaveLighting:
			return new WaypointModifierCaveLighting();
		}
		// Any type without a case, None included, yields a plain WaypointModifier whose Modify
		// does nothing.
		return new WaypointModifier(WaypointModifierType.None);
	}

	public int GetSerializableType(IDataSerializable data) {
		return (int) (data as WaypointModifier).type;
	}
	
	public IDataSerializable GetInstance(int type) {
		return GetGenerator((WaypointModifierType)type);
	}
	
	public Dictionary<int, string> GetTypes() {
		Dictionary<int, string> dictionary = new Dictionary<int, string>();
		dictionary[(int)WaypointModifierType.None] = "None";
		dictionary[(int)WaypointModifierType.CaveLighting] = "CaveLightning";
		return dictionary;
	}	
}
