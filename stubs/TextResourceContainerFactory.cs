// Stand-in for the common message-resource handler library, which cannot be had: only what MessageService calls.
namespace torneTec.Common.MessageResourceHandler
{
    #region TextResourceContainerFactory

    /// <summary>
    /// Creates text resource containers.
    /// </summary>
    public static class TextResourceContainerFactory
    {
        #region Methods

        /// <summary>
        /// Creates a new, empty text resource container.
        /// </summary>
        /// <returns>The container.</returns>
        public static ITextResourceContainer Create()
        {
            return new TextResourceContainer();
        }

        #endregion
    }

    #endregion
}
