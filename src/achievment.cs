using System;

/// <summary>
/// Tags a GameServicesManager field that holds an achievement identifier.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class achievment : Attribute
{
}
