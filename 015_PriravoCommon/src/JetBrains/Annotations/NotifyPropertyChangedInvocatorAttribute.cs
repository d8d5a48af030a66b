using System;

namespace JetBrains.Annotations
{
	/// <summary>
	/// Помечает метод, вызывающий PropertyChanged для свойства с именем из аргумента.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
	{
	}
}
