using System;
using UnityEngine;

/// <summary>
/// 에디터상에서 수정을 못하도록 한다.
/// </summary>
[AttributeUsage(AttributeTargets.Field, Inherited = true)]
public class ReadOnly : PropertyAttribute
{
    public readonly bool runtimeOnly;    
    /// <summary>
    /// Stores runtimeOnly for any drawer that reads this attribute.
    /// </summary>
    public ReadOnly(bool runtimeOnly = false)
    {
        this.runtimeOnly = runtimeOnly;
    }
}
