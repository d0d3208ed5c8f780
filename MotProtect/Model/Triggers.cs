/*
 * Lists trigger sources. Each member carries a resource key that matches a Resources string, and
 * EnumTypeConverter is attached as the type's converter.
 */
using System.ComponentModel;

namespace MotProtect.Model
{
	[TypeConverter(typeof(EnumTypeConverter))]
	public enum Triggers
	{
    [ResourceDescription("Current")]
    Current = 0,
    [ResourceDescription("CosPhi")]
    CosPhi = 1,
    [ResourceDescription("Voltage")]
    Voltage = 2,
    [ResourceDescription("Nothing")]
    Nothing = 3
	}
}
