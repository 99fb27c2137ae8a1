//different materials the shape can take
public enum MaterialType
{
	Unlit,
	Diffuse,
	Displaced,
	/// <summary>
	/// Order matters if the values are saved or serialized as integers.
	/// </summary>
	Live
}
