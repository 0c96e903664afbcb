/*
 * Maps ExtraSidewallMeshGeneratorType values to generator instances for the data serializer
 * through one shared factory object. When saving, a generator's type is read as an integer; when
 * loading, that integer becomes a fresh generator of the matching class.
 */
using UnityEngine;
using System.Collections.Generic;

using Howin;

public class ExtraSidewallMeshGeneratorFactory : IDataSerializableFactory {
    private static ExtraSidewallMeshGeneratorFactory factory = new ExtraSidewallMeshGeneratorFactory();

    public static ExtraSidewallMeshGeneratorFactory Instance {
	get {
	    return factory;
	}
    }

    /// <summary>
    /// BigCave gets its own class. None and any other value, including an integer with no enum name
    /// passed through GetInstance, yield a base generator marked None.
    /// </summary>
    public static ExtraSidewallMeshGenerator GetGenerator(ExtraSidewallMeshGeneratorType type) {
	switch(type) {
	case ExtraSidewallMeshGeneratorType.BigCave:
	    return new ExtraSidewallMeshGeneratorBigCave();
	default:
	    return new ExtraSidewallMeshGenerator(ExtraSidewallMeshGeneratorType.None);
	}
    }
    
    
    public int GetSerializableType(IDataSerializable data) {
	return (int) (data as ExtraSidewallMeshGenerator).type;
    }
    
    public IDataSerializable GetInstance(int type) {
	return GetGenerator((ExtraSidewallMeshGeneratorType) type);
    }
    
    /// <summary>
    /// Both None and BigCave are listed, keyed by their integer values.
    /// </summary>
    public Dictionary<int, string> GetTypes() {
	Dictionary<int, string> types = new Dictionary<int, string>();
	types[(int)ExtraSidewallMeshGeneratorType.None] = ExtraSidewallMeshGeneratorType.None.ToString();
	types[(int)ExtraSidewallMeshGeneratorType.BigCave] = ExtraSidewallMeshGeneratorType.BigCave.ToString();
	
	return types;
    }
}
