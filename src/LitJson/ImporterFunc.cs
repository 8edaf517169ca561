/*
 * Delegates turning an input into a value, in generic and object-typed forms.
 */
namespace LitJson
{
	public delegate TValue ImporterFunc<TJson, TValue> (TJson input);

	internal delegate object ImporterFunc (object input);
}
