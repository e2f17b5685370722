/*
 * Wraps an int error number that can only be created through the implicit int conversion, with
 * equality by number so it can key dictionaries; parsing text goes through ErrorRepository's
 * current code lookup.
 */
namespace Solratia.Common.Fehlercodes
{
	public class ErrorCode
	{
		private ErrorCode(int value)
		{
			Value = value;
		}

		public static bool IsNullOrNone(ErrorCode errorCode)
		{
			return (errorCode == null || errorCode.Value == 0);
		}

		public int Value { get; }

		public static implicit operator int(ErrorCode cType)
		{
			return cType.Value;
		}

		public static implicit operator ErrorCode (int value)
		{
			return new ErrorCode(value);
		}

		public static bool TryParse(string value, out ErrorCode result)
		{
			ErrorCode res;
			var resTryParse = ErrorRepository.TryGetErrorCode(value, out res);
			result = res;
			return resTryParse;
		}

    /// <summary>
    /// Each conversion makes a new instance, so value equality lets ErrorCode 50001 built twice
    /// find the same ErrorMessages entry; == still compares references.
    /// </summary>
    public override bool Equals(object obj)
    {
      var comp = obj as ErrorCode;
      if (comp == null)
      {
        return false;
      }

      return Value.Equals(comp.Value);
    }

    public override int GetHashCode()
    {
      return Value;
    }
  }
}
