/*
 * Maps SidewallMeshGeneratorType values to sidewall generator instances for the data serializer
 * through one shared factory object. A generator's type is written as an integer, and reading it
 * back builds a fresh generator of the matching class with its default settings.
 */
using UnityEngine;
using System.Collections.Generic;

using Howin;

public class SidewallMeshGeneratorFactory : IDataSerializableFactory {
    private static SidewallMeshGeneratorFactory factory = new SidewallMeshGeneratorFactory();

    public static SidewallMeshGeneratorFactory Instance {
	get {
	    return factory;
	}
    }

    /// <summary>
    /// Cave, Wall, Empty and Hill get their own classes. None and any other value, including an
    /// unnamed integer from GetInstance, yield a base generator marked None.
    /// </summary>
    public static SidewallMeshGenerator GetGenerator(SidewallMeshGeneratorType type) {
	switch(type) {
	case SidewallMeshGeneratorType.Cave:
	    return new SidewallMeshGeneratorCave();
	case SidewallMeshGeneratorType.Wall:
	    return new SidewallMeshGeneratorWall();
	case SidewallMeshGeneratorType.Empty:
	    return new SidewallMeshGeneratorEmpty();
	case SidewallMeshGeneratorType.Hill:
	    return new SidewallMeshGeneratorHill();
	default:
	    return new SidewallMeshGenerator(SidewallMeshGeneratorType.None);
	}
    }
    
    
    public int GetSerializableType(IDataSerializable data) {
	return (int) (data as SidewallMeshGenerator).type;
    }
    
    public IDataSerializable GetInstance(int type) {
	return GetGenerator((SidewallMeshGeneratorType) type);
    }
    
    /// <summary>
    /// Lists Cave, Wall, Empty and Hill by integer value; unlike the extra sidewall factory, None
    /// is not offered.
    /// </summary>
    public Dictionary<int, string> GetTypes() {
	Dictionary<int, string> types = new Dictionary<int, string>();
	types[(int)SidewallMeshGeneratorType.Cave] = SidewallMeshGeneratorType.Cave.ToString();
	types[(int)SidewallMeshGeneratorType.Wall] = SidewallMeshGeneratorType.Wall.ToString();
	types[(int)SidewallMeshGeneratorType.Empty] = SidewallMeshGeneratorType.Empty.ToString();
	types[(int)SidewallMeshGeneratorType.Hill] = SidewallMeshGeneratorType.Hill.ToString();
	
	return types;
    }
}
