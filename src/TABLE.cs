/*
 * Defines a sentinel "invalid" value for each primitive type, plus IsInvalid overloads that test a
 * value against it. Integer sentinels are each type's maximum value, float and double use -1 with
 * a tolerance, and strings use the empty string. The tuple overloads for Int2, Int3, Float2 and
 * Float3 report invalid only when every field is invalid.
 */
using System;

//单个字段无效值
public class TABLE
{
    //所有类型的无效值
    public const byte INVALID_BYTE = byte.MaxValue; //0xFF
    public const short INVALID_INT16 = short.MaxValue;  //0x7FFF
    public const ushort INVALID_UINT16 = ushort.MaxValue;   //0xFFFF
    public const int INVALID_INT32 = int.MaxValue;  //0x7FFFFFFF
    public const uint INVALID_UINT32 = uint.MaxValue;   //0xFFFFFFFF
    public const long INVALID_INT64 = long.MaxValue;    //0x7FFFFFFFFFFFFFFF
    public const ulong INVALID_UINT64 = ulong.MaxValue; //0xFFFFFFFFFFFFFFFF
    public const float INVALID_FLOAT = -1f;
    public const double INVALID_DOUBLE = -1f;
    public const string INVALID_STRING = "";

    //检测
    public static bool IsInvalid(byte val)
    {
        return val == INVALID_BYTE;
    }
    public static bool IsInvalid(short val)
    {
        return val == INVALID_INT16;
    }
    public static bool IsInvalid(ushort val)
    {
        return val == INVALID_UINT16;
    }
    public static bool IsInvalid(int val)
    {
        return val == INVALID_INT32;
    }
    public static bool IsInvalid(uint val)
    {
        return val == INVALID_UINT32;
    }
    public static bool IsInvalid(long val)
    {
        return val == INVALID_INT64;
    }
    public static bool IsInvalid(ulong val)
    {
        return val == INVALID_UINT64;
    }
    public static bool IsInvalid(float val)
    {
        // Uses a tolerance instead of exact equality: -1.0005 counts as invalid, while -0.998 does
        // not.
        return Math.Abs(INVALID_FLOAT - val) < 0.001f;
    }
    public static bool IsInvalid(double val)
    {
        // Doubles use the same 0.001 tolerance; INVALID_DOUBLE is -1f widened to exactly -1.0.
        return Math.Abs(INVALID_DOUBLE - val) < 0.001f;
    }
    public static bool IsInvalid(string val)
    {
        // Only "" matches; null compares unequal to "" and returns false.
        return val == INVALID_STRING;
    }

    /// <summary>
    /// 类型:Int 
    /// CS类型:Int2
    /// </summary>
    public static bool IsInvalid(Int2 val)
    {
        // Invalid only if both fields are, so (INVALID_INT32, 5) counts as valid; a null val
        // throws NullReferenceException when its fields are read.
        return IsInvalid(val.field1) && IsInvalid(val.field2);
    }
    /// <summary>
    /// 类型:Int 
    /// CS类型:Int3
    /// </summary>
    public static bool IsInvalid(Int3 val)
    {
        return IsInvalid(val.field1) && IsInvalid(val.field2) && IsInvalid(val.field3);
    }

    /// <summary>
    /// 类型:Float 
    /// CS类型:Float2
    /// </summary>
    public static bool IsInvalid(Float2 val)
    {
        return IsInvalid(val.field1) && IsInvalid(val.field2);
    }
    /// <summary>
    /// 类型:Float 
    /// CS类型:Float3
    /// </summary>
    public static bool IsInvalid(Float3 val)
    {
        return IsInvalid(val.field1) && IsInvalid(val.field2) && IsInvalid(val.field3);
    }
}
