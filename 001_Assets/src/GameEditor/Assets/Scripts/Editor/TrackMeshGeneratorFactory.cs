/*
 * Maps TrackMeshGeneratorType values to generator instances for deserialization. GetInstance
 * builds a new Default, Empty or Water generator from a stored integer, GetSerializableType reads
 * the integer back from an instance, and GetTypes names those three types.
 */
using System.Collections.Generic;
using UnityEngine;
using Dortanor.Data;


public class TrackMeshGeneratorFactory : IDataSerializableFactory {
	private static TrackMeshGeneratorFactory factory = new TrackMeshGeneratorFactory();
	public static TrackMeshGeneratorFactory Instance {
		get {return factory;}
	}

	public TrackMeshGenerator GetGenerator(TrackMeshGeneratorType type) {
		switch (type) {
		case TrackMeshGeneratorType.Default:
			return new TrackMeshGeneratorDefault();
		case TrackMeshGeneratorType.Empty:
			return new TrackMeshGeneratorEmpty();
		case TrackMeshGeneratorType.Water:
			return new TrackMeshGeneratorWater();
		}
		// Other values, None included, give a base generator whose GenerateMesh adds nothing.
		return new TrackMeshGenerator(TrackMeshGeneratorType.None);
	}

	public int GetSerializableType(IDataSerializable data) {
		return (int) (data as TrackMeshGenerator).type;
	}
	
	public IDataSerializable GetInstance(int type) {
		return GetGenerator((TrackMeshGeneratorType)type);
	}
	
	public Dictionary<int, string> GetTypes() {
		Dictionary<int, string> dictionary = new Dictionary<int, string>();
		dictionary[(int)TrackMeshGeneratorType.Default] = "Default";
		dictionary[(int)TrackMeshGeneratorType.Water] = "Water";
		dictionary[(int)TrackMeshGeneratorType.Empty] = "Empty";
		return dictionary;
	}	
}
