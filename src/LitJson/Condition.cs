/*
 * Five internal LitJson conditions, implicitly numbered from InArray 0 to Value 4.
 */
namespace LitJson
{
	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
