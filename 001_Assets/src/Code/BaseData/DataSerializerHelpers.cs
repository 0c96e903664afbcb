/*
 * Converts Unity value types and transforms to flat numeric arrays and back. Each Serialize writes
 * components in a fixed order. Each Deserialize reads them back only when the array is non-null
 * and has exactly the expected length; otherwise it returns the supplied default untouched.
 */
using UnityEngine;

public class DataSerializerHelpers
{
    public static float[] Serialize(Vector2 value)
    {
        return new float[] {value.x, value.y};
    }
    
    /// <summary>
    /// For example, {1, 2} gives (1, 2), while {1, 2, 3} or null gives defaultValue.
    /// </summary>
    public static Vector2 DeserializeVector2(float[] data, Vector2 defaultValue = default(Vector2)) 
    {
        Vector2 value = defaultValue;
        
        if (data != null && data.Length == 2 ) {
            value.x = data[0];
            value.y = data[1];
        }
            
        return value;
    }
    
    public static float[] Serialize(Vector3 value)
    {
        return new float[] {value.x, value.y, value.z};
    }

    public static Vector3 DeserializeVector3(float[] data, Vector3 defaultValue = default(Vector3)) 
    {
        Vector3 value = defaultValue;
        
        if (data != null && data.Length == 3 ) {
            value.x = data[0];
            value.y = data[1];
            value.z = data[2];
        }
            
        return value;
    }  
    
    /// <summary>
    /// The array is flattened as x0, y0, z0, x1, and so on, so n vectors become 3n floats. A null
    /// array gives null.
    /// </summary>
    public static float[] Serialize(Vector3[] value)
    {
        if (value != null) {
            float[] data = new float[value.Length * 3];
            
            for (int i = 0 ; i < value.Length ; i++) {
                data[i*3] = value[i].x;
                data[i*3+1] = value[i].y;
                data[i*3+2] = value[i].z;
            }
            
            return data;
        }
        
        return null;
    }

    /// <summary>
    /// Any non-null data replaces the default, even an empty array. The length is divided by 3 with
    /// truncation, so 7 floats give 2 vectors and the last float is ignored.
    /// </summary>
    public static Vector3[] DeserializeVector3Array(float[] data, Vector3[] defaultValue = null) 
    {
        Vector3[] value = defaultValue;
        
        if (data != null) {
            value = new Vector3[data.Length / 3];
            
            for (int i = 0 ; i < data.Length / 3 ; i++) {
                value[i].x = data[i*3];
                value[i].y = data[i*3+1];
                value[i].z = data[i*3+2];
            }
        }
            
        return value;
    }         
    
    /// <summary>
    /// Component order is x, y, z, w, which matches the Quaternion constructor used in
    /// DeserializeTransform.
    /// </summary>
    public static float[] Serialize(Quaternion value)
    {
        return new float[] {value.x, value.y, value.z, value.w};
    }
    
    public static Quaternion DeserializeQuaternion(float[] data, Quaternion defaultValue = default(Quaternion)) 
    {
        Quaternion value = defaultValue;
        
        if (data != null && data.Length == 4 ) {
            value.x = data[0];
            value.y = data[1];
            value.z = data[2];
            value.w = data[3];                        
        }
            
        return value;
    }        
    
    public static float[] Serialize(Color value)
    {
        return new float[] {value.r, value.g, value.b, value.a};    
    }
    
    public static Color DeserializeColor(float[] data, Color defaultValue = default(Color)) {
        Color value = defaultValue;
        
        if (data != null && data.Length == 4 ) {
            value.r = data[0];
            value.g = data[1];
            value.b = data[2];
            value.a = data[3];
        }
            
        return value;
    }
    
    public static int[] Serialize(Color32 value)
    {
        return new int[] {value.r, value.g, value.b, value.a};    
    }
    
    /// <summary>
    /// Each int is cast to byte, so values outside 0–255 wrap; for example, 300 becomes 44 in an
    /// unchecked context.
    /// </summary>
    public static Color32 DeserializeColor32(int[] data, Color32 defaultValue = default(Color32)) {
        Color32 value = defaultValue;
        
        if (data != null && data.Length == 4 ) {
            value.r = (byte) data[0];
            value.g = (byte) data[1];
            value.b = (byte) data[2];
            value.a = (byte) data[3];                      
        }
            
        return value;
    }        

    /// <summary>
    /// The 10 floats are laid out as 0–2 local position, 3–5 local scale and 6–9 local rotation x,
    /// y, z, w. A null transform throws.
    /// </summary>
    public static float[] Serialize(Transform value)
    {
        float[] data = new float[10];
        
        Vector3 t = value.localPosition;
        Vector3 s = value.localScale;
        Quaternion q = value.localRotation;
        
        data[0] = t.x;
        data[1] = t.y;
        data[2] = t.z;
        data[3] = s.x;
        data[4] = s.y;
        data[5] = s.z;                
        data[6] = q.x;
        data[7] = q.y;
        data[8] = q.z;
        data[9] = q.w;
        
        return data;
    }        
    
    /// <summary>
    /// Writes into the given transform instead of creating one, and returns that same transform;
    /// with bad data it is returned unchanged. All values are local, so the parent is not taken
    /// into account.
    /// </summary>
    public static Transform DeserializeTransform(float[] data, Transform defaultValue) 
    {
        if (data != null && data.Length == 10 ) {

            Vector3 t = new Vector3(data[0], data[1], data[2]);
            Vector3 s = new Vector3(data[3], data[4], data[5]);
            Quaternion q = new Quaternion(data[6], data[7], data[8], data[9]);            
            
            defaultValue.localPosition = t;
            defaultValue.localScale = s;
            defaultValue.localRotation = q;
            
        }
            
        return defaultValue;
    }            
}
