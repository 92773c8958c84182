/*
 * Declares a child dialog whose only extra operation validates its data and returns the result as
 * a boolean.
 */
using EvdeLor.GUI.View.Base;

namespace EvdeLor.GUI.View.User
{
    public interface IForgotPassword : IChildDialogView 
    {       
        bool ValidateData();        
    }    
}
