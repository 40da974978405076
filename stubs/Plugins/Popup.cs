// Stand-in for Rg.Plugins.Popup: popup pages on a popup stack above the shown page.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        protected virtual bool OnBackgroundClicked() => CloseWhenBackgroundIsClicked;

        /// <summary>The user taps beside the popup; it closes where CloseWhenBackgroundIsClicked allows.</summary>
        public async Task SendBackgroundClicked()
        {
            if (OnBackgroundClicked())
            {
                await Services.PopupNavigation.Instance.RemovePageAsync(this);
            }
        }
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public sealed class PopupNavigation : IPopupNavigation
    {
        readonly List<PopupPage> stack = new List<PopupPage>();

        public static IPopupNavigation Instance { get; } = new PopupNavigation();

        public IReadOnlyList<PopupPage> PopupStack => stack.ToList();

        /// <summary>
        /// The animate argument is ignored and the returned task is already complete; the real
        /// plugin renders and animates the popup before finishing.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            stack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            return stack.Count == 0 ? Task.CompletedTask : RemovePageAsync(stack.Last(), animate);
        }

        public Task PopAllAsync(bool animate = true)
        {
            stack.ToList().ForEach(x => RemovePageAsync(x));
            return Task.CompletedTask;
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (stack.Remove(page))
            {
                page.SendDisappearing();
            }
            return Task.CompletedTask;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtensions
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
        {
            return Services.PopupNavigation.Instance.PushAsync(page, animate);
        }
    }
}
