/*
 * Base presenter that stores the view of type T it drives.
 */
namespace MotProtect.Ui
{
    public abstract class BasePresenter<T> : IPresenter<T> where T : IView
    {
        #region IPresenter Members

        public T View { get; set; }

        #endregion
    }
}
