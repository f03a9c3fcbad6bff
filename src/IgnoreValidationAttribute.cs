using System;

/// <summary>
/// Fields marked with this are skipped by CalletorBehaviour.CheckParameters.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class IgnoreValidationAttribute : Attribute
{
}
