namespace Fenlaro.Comun.Delta.UpdaterConsole
{
    /// <summary>
    /// Exit codes the application terminates execution with.
    /// </summary>
    public enum ExitCodes
    {
        // success code
        Ok = 0,

        // any unspecified error code, use more specific codes to produce a more verbose output
        GeneralError = 1,

        // thrown when the task inputs are not valid
        InvalidArguments = 2,

        // thrown when the app.config is not valid for the task we are trying to run
        WrongConfigFile = 3,

        // thrown when the execution of the task has fail 
        UpdateError = 4,
   
        //thrown when it is not possible to start the application
        AppStartFail = 5,

	    // thrown when the flag passed in the configuration file is 0 ( Launch type = 0)
	     InvalidFlagToStart = 6,

	     //thrown when the UPDATER environment variable is not set to SI
	     UpdatedDisabled = 7
    }
}
