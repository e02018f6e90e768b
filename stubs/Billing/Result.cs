// Stand-in for Stan's Assets' result model: a service answer that succeeded or carries an Error.
namespace SA.Common.Models
{
    public class Result
    {
        public Result()
        {
        }

        public Result(Error error)
        {
            Error = error;
        }

        public Error Error { get; private set; }

        public bool IsSucceeded
        {
            get { return Error == null; }
        }
    }

    public class Error
    {
        public Error(int code, string message)
        {
            Code = code;
            Message = message;
        }

        public int Code { get; private set; }
        public string Message { get; private set; }
    }
}
