/*
 * Lists the four conditions an assertion can check: true, false, null, non-null.
 */
namespace JetBrains.Annotations
{
	public enum AssertionConditionType
	{
		IS_TRUE,
		IS_FALSE,
		IS_NULL,
		IS_NOT_NULL
	}
}
