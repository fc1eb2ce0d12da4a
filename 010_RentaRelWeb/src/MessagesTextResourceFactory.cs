using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// Text source factory over this assembly's Messages resources, for the
    /// RentaRel.Web.UserSession.TextSourceFactoryClass setting. The text sources it creates return
    /// the texts of the current UI culture unless their CurrentCulture is set.
    /// </summary>
    public class MessagesTextResourceFactory : ITextSourceFactory
    {
        public ITextSource CreateTextSource()
        {
            return new TextResource(Messages.ResourceManager);
        }
    }
}
