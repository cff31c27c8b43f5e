/// <summary>
/// 类型:Int
/// CS类型:Int2
/// </summary>
public class Int2
{
    /// <summary>
    /// field1 and field2 are public and mutable; TABLE.IsInvalid(Int2) counts the pair as invalid
    /// only when both equal TABLE.INVALID_INT32.
    /// </summary>
    public int field1;
    public int field2;
    /// <summary>
    /// Stores the arguments in order, f1 into field1 and f2 into field2, with no check against the
    /// invalid markers.
    /// </summary>
    public Int2(int f1, int f2)
    {
        field1 = f1; field2 = f2;
    }
}
/// <summary>
/// 类型:Int
/// CS类型:Int3
/// </summary>
public class Int3
{
    /// <summary>
    /// TABLE.IsInvalid(Int3) needs all three of these fields to equal INVALID_INT32 before it
    /// reports the value as invalid.
    /// </summary>
    public int field1;
    public int field2;
    public int field3;
    /// <summary>
    /// Arguments map in order to field1, field2 and field3.
    /// </summary>
    public Int3(int f1, int f2, int f3)
    {
        field1 = f1; field2 = f2; field3 = f3;
    }
}
/// <summary>
/// 类型:Int
/// CS类型:Int4
/// </summary>
public class Int4
{
    /// <summary>
    /// TABLE has no IsInvalid overload for Int4 through Int7; a single field can still be tested
    /// with TABLE.IsInvalid(int).
    /// </summary>
    public int field1;
    public int field2;
    public int field3;
    public int field4;
    public Int4(int f1, int f2, int f3, int f4)
    {
        field1 = f1; field2 = f2; field3 = f3; field4 = f4;
    }
}
/// <summary>
/// 类型:Int
/// CS类型:Int5
/// </summary>
public class Int5
{
    /// <summary>
    /// Five public int fields, filled in order by the constructor.
    /// </summary>
    public int field1;
    public int field2;
    public int field3;
    public int field4;
    public int field5;
    public Int5(int f1, int f2, int f3, int f4, int f5)
    {
        field1 = f1; field2 = f2; field3 = f3; field4 = f4; field5 = f5;
    }
}
/// <summary>
/// 类型:Int
/// CS类型:Int6
/// </summary>
public class Int6
{
    /// <summary>
    /// Six public int fields; nothing limits their range.
    /// </summary>
    public int field1;
    public int field2;
    public int field3;
    public int field4;
    public int field5;
    public int field6;
    public Int6(int f1, int f2, int f3, int f4, int f5, int f6)
    {
        field1 = f1; field2 = f2; field3 = f3; field4 = f4; field5 = f5; field6 = f6;
    }
}
/// <summary>
/// 类型:Int
/// CS类型:Int7
/// </summary>
public class Int7
{
    /// <summary>
    /// Seven public int fields, the widest int holder here.
    /// </summary>
    public int field1;
    public int field2;
    public int field3;
    public int field4;
    public int field5;
    public int field6;
    public int field7;
    public Int7(int f1, int f2, int f3, int f4, int f5, int f6, int f7)
    {
        field1 = f1; field2 = f2; field3 = f3; field4 = f4; field5 = f5; field6 = f6; field7 = f7;
    }
}

/// <summary>
/// 类型:Float
/// CS类型:Float2
/// </summary>
public class Float2
{
    /// <summary>
    /// TABLE.IsInvalid(Float2) counts this as invalid only when both fields are within 0.001 of -1.
    /// </summary>
    public float field1;
    public float field2;
    public Float2(float f1, float f2)
    {
        field1 = f1; field2 = f2;
    }
}
/// <summary>
/// 类型:Float
/// CS类型:Float3
/// </summary>
public class Float3
{
    /// <summary>
    /// TABLE.IsInvalid(Float3) requires all three fields to be within 0.001 of -1.
    /// </summary>
    public float field1;
    public float field2;
    public float field3;
    public Float3(float f1, float f2, float f3)
    {
        field1 = f1; field2 = f2; field3 = f3;
    }
}
/// <summary>
/// 类型:Float
/// CS类型:Float4
/// </summary>
public class Float4
{
    /// <summary>
    /// Float4 through Float7 have no tuple overload in TABLE; each field can be tested with
    /// TABLE.IsInvalid(float).
    /// </summary>
    public float field1;
    public float field2;
    public float field3;
    public float field4;
    public Float4(float f1, float f2, float f3, float f4)
    {
        field1 = f1; field2 = f2; field3 = f3; field4 = f4;
    }
}
/// <summary>
/// 类型:Float
/// CS类型:Float5
/// </summary>
public class Float5
{
    public float field1;
    public float field2;
    public float field3;
    public float field4;
    public float field5;
    public Float5(float f1, float f2, float f3, float f4, float f5)
    {
        field1 = f1; field2 = f2; field3 = f3; field4 = f4; field5 = f5;
    }
}
/// <summary>
/// 类型:Float
/// CS类型:Float6
/// </summary>
public class Float6
{
    public float field1;
    public float field2;
    public float field3;
    public float field4;
    public float field5;
    public float field6;
    public Float6(float f1, float f2, float f3, float f4, float f5, float f6)
    {
        field1 = f1; field2 = f2; field3 = f3; field4 = f4; field5 = f5; field6 = f6;
    }
}
/// <summary>
/// 类型:Float
/// CS类型:Float7
/// </summary>
public class Float7
{
    public float field1;
    public float field2;
    public float field3;
    public float field4;
    public float field5;
    public float field6;
    public float field7;
    /// <summary>
    /// Assigns f1 through f7 to field1 through field7 in order.
    /// </summary>
    public Float7(float f1, float f2, float f3, float f4, float f5, float f6, float f7)
    {
        field1 = f1; field2 = f2; field3 = f3; field4 = f4; field5 = f5; field6 = f6; field7 = f7;
    }
}
