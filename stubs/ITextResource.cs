// Stand-in for the common message-resource handler library, which cannot be had: only what MessageService calls.
namespace torneTec.Common.MessageResourceHandler
{
    #region ITextResource

    /// <summary>
    /// The texts of one module, submodule and language, read from one .msgres file.
    /// </summary>
    public interface ITextResource
    {
        #region Properties

        /// <summary>
        /// Gets the name of the module.
        /// </summary>
        /// <value>The module name.</value>
        string ModuleName { get; }

        #endregion
    }

    #endregion
}
