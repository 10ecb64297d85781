namespace IQualaZa
{
	/// <summary>
	/// Column data kinds, numbered zero to three in declared order.
	/// </summary>
	public enum columnDatatype
	{
		DATATYPE_INT,
		DATATYPE_STRING,
		DATATYPE_BYTE,
		DATATYPE_DATE
	}
}
