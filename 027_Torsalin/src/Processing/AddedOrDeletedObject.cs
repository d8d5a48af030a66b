/*
 * Declares a public type with an object property and an IUIVisibleConfiguration property, each
 * with an internal setter so that only code in the same assembly can assign them.
 */
using System;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.Processing
{
	/// <summary> Defines added or deleted object. </summary>
	public class AddedOrDeletedObject
	{
		private object obj = null;
		private IUIVisibleConfiguration propertyConfiguration = null;

		public object Object
		{
			get
			{
				return null;
			}
			internal set
			{
			}
		}

		public IUIVisibleConfiguration ProperyConfiguration
		{
			get
			{
				return null;
			}
			internal set
			{
			}
		}

		public override string ToString()
		{
			return null;
		}
	}
}
