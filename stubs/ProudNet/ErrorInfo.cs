// Stands in for ProudNet's ErrorInfo (Nettention.Proud): the result handed to the connection
// handlers - its type and a readable comment.
namespace Nettention.Proud
{
    public class ErrorInfo
    {
        public ErrorType errorType = ErrorType.Ok;
        public string comment = string.Empty;

        public ErrorInfo()
        {
        }

        public ErrorInfo(ErrorType type, string text)
        {
            errorType = type;
            comment = text;
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(comment) ? errorType.ToString() : errorType + ": " + comment;
        }
    }
}
