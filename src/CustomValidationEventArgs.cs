/*
 * Carries one custom validation result back to the caller: an empty ErrorMessage means no message,
 * and CriticalError tells whether a message blocks validation or is only shown as information.
 */
using System.Windows.Forms;

namespace Infra.Formy
{
    public class CustomValidationEventArgs : System.EventArgs
    {
        public bool CriticalError
        {
            get
            {
                return criticalError;                    
            }
            set
            {
                criticalError = value;
            }
        }
        public string ErrorMessage
        {
            get
            {
                return errorMessage;                    
            }
            set
            {
                errorMessage = value;
            }
        }
        
        /// <summary>
        /// Defaults to true, so a handler that only sets ErrorMessage reports a critical error.
        /// </summary>
        private bool criticalError = true;
        private string errorMessage = "";
        
    }

    
}
