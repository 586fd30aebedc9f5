namespace ActiveReports_Viewer.Classes
{
    /// <summary>
    /// The outcome of an operation: success, or failure with its error text.
    /// </summary>
    public class Result
    {
        private Result(string error)
        {
            Error = error;
        }

        public string Error { get; }

        public bool IsSuccess => Error == null;

        public bool IsFailure => !IsSuccess;

        public static Result Ok()
        {
            return new Result(null);
        }

        public static Result Fail(string message)
        {
            return new Result(message);
        }
    }
}
