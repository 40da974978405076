using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmHelpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.Effects;

namespace CompetitionmanagerMobile
{
    public partial class ZwischengruppenTurnierPage : ContentPage
    {

       
        
        public ObservableRangeCollection<string> BG2 { get; set; }

        public ZwischengruppenTurnierPage()
        {
            InitializeComponent();
            this.BindingContext = this;
            BG2 = new ObservableRangeCollection<string>();
            Device.BeginInvokeOnMainThread(async () =>
             {
                 if (_Game.Runde == 0)
                 {
                     this.btAddTeam.Clicked += BtAddTeam_Clicked;
                     this.btRemoveTeam.Clicked += BtRemoveTeam_Clicked;
                     this.BG1 = new ObservableRangeCollection<SwipeView>();
                     this.BG1.CollectionChanged += BC_CollectionChanged;
                     if (_Game.Group2Teams + _Game.Group1Teams % 2 == 0)
                     {
                         this.btRemoveTeam.IsEnabled = true;
                         this.btAddTeam.IsEnabled = false;
                     }
                     else
                     {
                         this.btRemoveTeam.IsEnabled = false;
                         this.btAddTeam.IsEnabled = true;
                     }
                     this.lbTeamCount.Text = $"{_Game.Group2Teams + _Game.Group1Teams} Teams" ;
                     DoBind();

                     DoAddnewGuids();
                  
                 }
             });
        }

        private DataTemplate TeamnameTemplate => new DataTemplate(() =>
        {
            FontImageSource deleteIcon = new FontImageSource()
            {
                Size = 16,
                FontFamily = (string)LookupResource("CustomFont"),
                Glyph = (string)LookupResource("Icondelete")
            };
            deleteIcon.SetAppThemeColor(FontImageSource.ColorProperty, (Color)LookupResource("LightForeground"), (Color)LookupResource("DarkForeground"));

            Button btDelete = new Button()
            {
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = Color.Transparent,
                Text = CompetitionmanagerMobile.Resources.AppResources.Delete,
                ImageSource = deleteIcon
            };
            btDelete.SetBinding(Element.AutomationIdProperty, ".");
            btDelete.SetAppThemeColor(Button.TextColorProperty, (Color)LookupResource("LightForeground"), (Color)LookupResource("DarkForeground"));

            SwipeItemView deleteItem = new SwipeItemView()
            {
                WidthRequest = 250,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Red,
                Content = btDelete
            };
            deleteItem.SetBinding(Element.AutomationIdProperty, ".");
            deleteItem.Invoked += btDelete_Clicked;

            SwipeItems swipeItems = new SwipeItems()
            {
                Mode = SwipeMode.Execute,
                SwipeBehaviorOnInvoked = SwipeBehaviorOnInvoked.Close
            };
            swipeItems.Add(deleteItem);

            Entry entry = new Entry()
            {
                PlaceholderColor = Color.Gray,
                IsTextPredictionEnabled = false,
                IsSpellCheckEnabled = false,
                TabIndex = -1,
                Keyboard = Keyboard.Text
            };
            entry.SetValue(CornerRadiusEffect.CornerRadiusProperty, new CornerRadius(10));
            entry.SetAppThemeColor(Entry.TextColorProperty, (Color)LookupResource("LightForeground"), (Color)LookupResource("DarkForeground"));
            entry.Unfocused += Entry_Unfocused;
            entry.TextChanged += Entry_TextChanged;
            entry.Placeholder = CompetitionmanagerMobile.Resources.AppResources.TBTeamName_PlaceholderText;
            entry.VerticalOptions = LayoutOptions.Fill;
            entry.HorizontalOptions = LayoutOptions.Fill;
            entry.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)LookupResource("LightSecondaryBackground"), (Color)LookupResource("DarkSecondaryBackground"));
            entry.SetBinding(Entry.TextProperty, "Teamname", BindingMode.TwoWay);
            entry.FontSize = 20;

            SwipeView swipeView = new SwipeView()
            {
                HeightRequest = 40,
                IsClippedToBounds = true,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(5),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                RightItems = swipeItems,
                Content = entry
            };

            return new ViewCell() { View = swipeView };
        });

        private object LookupResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private void DoBind()
        {
            BG1.Clear();
            foreach (string Teamname in _Game.TeamnameGroup1)
            {
                List<SwipeItem> swipelist = new List<SwipeItem>();
                SwipeItem sw = new SwipeItem() { BackgroundColor = Color.Red, Text = $"{CompetitionmanagerMobile.Resources.AppResources.Delete}", IconImageSource = Application.Current.RequestedTheme == OSAppTheme.Dark ? ImageSource.FromFile("Icondelete.png") : ImageSource.FromFile("IcondeleteD.png") };
                sw.Invoked += Sw_Invoked;
                swipelist.Add(sw);
              
                SwipeView swv = new SwipeView() { Content = BuildFrameForName(Teamname), Margin = 0, HeightRequest = 40, RightItems = new SwipeItems(swipelist), VerticalOptions = LayoutOptions.Center, BackgroundColor = Color.Transparent, Padding = new Thickness(5), IsClippedToBounds = true };
                BG1.Add(swv);
            }
        }

        Guid SelectedGuid_Team2 = Guid.Empty;
        private void Sw_Invoked(object sender, EventArgs e)
        {
            int index=-1;
         

            if (_Game.Group2Teams + _Game.Group1Teams % 2 == 0)
            {
                this.btRemoveTeam.IsEnabled = true;
                this.btAddTeam.IsEnabled = false;
            }
            else
            {
                this.btRemoveTeam.IsEnabled = false;
                this.btAddTeam.IsEnabled = true;
            }
            this.lbTeamCount.Text = $"{_Game.Group2Teams + _Game.Group1Teams} Teams";
            if (sender is SwipeItem ssw)
            {
             
                if (ssw.Parent is SwipeItems sw)
                {
                    if (sw.Parent is SwipeView sv)
                    {


                        if (sv.Content is Frame f)
                        {
                            if (f.Content is StackLayout s)
                            {
                                foreach (VisualElement v in s.Children)
                                {
                                    if (v is Entry en)
                                    {
                                        index = s.Children.IndexOf(en);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        

           
            if (index != -1)
            {
                 BG1.Remove(BG1[index-1]);
                _Game.TeamnameGroup1[index - 1] = "";
            }
            if (index!=-1)
            {
                DataService.InsertOrReplaceWithChildren(_Game);
            }
            else
            {


                if (_Game.NewGuidstoAdd.Count > 0)
                {
                    for (int i = 0; i <= _Game.NewGuidstoAdd.Count - 1; i++)
                    {
                        _Game.NewGuidstoAdd[i] = Guid.NewGuid();


                    }
                }
            }
        }


       
        public ObservableRangeCollection<SwipeView> BG1 { get; set; }
       
        private void BtRemoveTeam_Clicked(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                ButtonManage.ButtonIsEnabled(btRemoveTeam, false);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.Delay(600);
                    ButtonManage.ButtonIsEnabled(btRemoveTeam, true);
                });
            }

            if (_Game.Group2Teams + _Game.Group1Teams > 2)
            {
                
                    BG1.Remove(BG1[BG1.Count - 1]);

                if (_Game.TeamnameGroup1.Count>2)
                {
                    _Game.TeamnameGroup1.Remove(_Game.TeamnameGroup1[_Game.TeamnameGroup1.Count - 1]);
                }
                else
                {
                    _Game.TeamnameGroup1[_Game.TeamnameGroup1.Count - 1] = "";
                }
                if (_Game.Group2Teams + _Game.Group1Teams % 2 == 0)
                {
                    this.btRemoveTeam.IsEnabled = true;
                    this.btAddTeam.IsEnabled = false;
                }
                else
                {
                    this.btRemoveTeam.IsEnabled = false;
                    this.btAddTeam.IsEnabled = true;
                }
                this.lbTeamCount.Text = $"{_Game.Group2Teams + _Game.Group1Teams} Teams" ;


               
            }
        }

        private void BtAddTeam_Clicked(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                ButtonManage.ButtonIsEnabled(btAddTeam, false);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.Delay(600);
                    ButtonManage.ButtonIsEnabled(btAddTeam, true);
                });
            }

            if (_Game.Teams.Count == 0)
            {
                _Game.NewGuidstoAddGroup1.Add(Guid.NewGuid());
                _Game.NewGuidstoAddGroup2.Add(Guid.NewGuid());
                _Game.NewGuidstoAddGroup2.Add(Guid.NewGuid());
            }
            else
            {

                int Teamscount = (_Game.Group2Teams + _Game.Group1Teams) % 2;
                if (Teamscount == 0)
                {
                    _Game.NewGuidstoAddGroup2.Add(Guid.NewGuid());
                    _Game.NewGuidstoAddGroup2.Add(Guid.NewGuid());
                }
                if (Teamscount == 1)
                {
                    _Game.NewGuidstoAddGroup1.Add(Guid.NewGuid());

                }

            }


            BG1.Add(new SwipeView() { Content = BuildFrameForName(""), Margin = 0, HeightRequest = 40, RightItems = new SwipeItems(new List<SwipeItem>() { new SwipeItem() { BackgroundColor = Color.Red, Text = $"{CompetitionmanagerMobile.Resources.AppResources.Delete}", IconImageSource = Application.Current.RequestedTheme == OSAppTheme.Dark ? ImageSource.FromFile("Icondelete.png") : ImageSource.FromFile("IcondeleteD.png") } }), VerticalOptions = LayoutOptions.Center, BackgroundColor = Color.Transparent, Padding = new Thickness(5), IsClippedToBounds = true });

            if (_Game.Group2Teams + _Game.Group1Teams % 2 == 0)
            {
                this.btAddTeam.IsEnabled = false;
            }
            else
            {
                this.btAddTeam.IsEnabled = true;
            }
            this.lbTeamCount.Text = $"{_Game.Group2Teams + _Game.Group1Teams} Teams"  ;
        }
        
       


        private void BC_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
          if(e.Action ==  System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach(SwipeView sw in e.NewItems)
                {
                    if(sw.Content is Frame f)
                    {
                        if(f.Content is StackLayout s)
                        {
                            foreach (VisualElement ve in s.Children)
                            {
                                if (ve is Entry en)
                                {
                                    try
                                    {
                                        en.Focus();
                                    }
                                    catch { }
                                }
                            }
                        }

                        
                    }
                }
            }
        }

     

       

        

        private void DoAddnewGuids()
        {
            if (_Game.NewGuidstoAddGroup1.Count == 0 && _Game.NewGuidstoAddGroup2.Count == 0)
            {
                if (_Game.GetType() == typeof(Fussball))
                {
                    Fussball fs = (Fussball)_Game;
              
                    if (_Game.Group1Teams + _Game.Group2Teams< 32)
                    {
                        _Game.NewGuidstoAddGroup2.Add(Guid.NewGuid());
                        _Game.NewGuidstoAddGroup2.Add(Guid.NewGuid());
                        _Game.NewGuidstoAddGroup2.Add(Guid.NewGuid());
                        _Game.NewGuidstoAddGroup2.Add(Guid.NewGuid());
                    }else if (_Game.Group1Teams + _Game.Group2Teams < 42)
                    {
                        _Game.NewGuidstoAddGroup2.Add(Guid.NewGuid());
                        _Game.NewGuidstoAddGroup2.Add(Guid.NewGuid());
                    }
                    else
                    {
                        _Game.NewGuidstoAddGroup2.Add(Guid.NewGuid());
                    }
                }
            }

            int AddGuids = (_Game.Group2Teams + _Game.Group1Teams) % 2;

            if (_Game.NewGuidstoAddGroup1.Count > 0 || _Game.NewGuidstoAddGroup2.Count > 0)
            {
                if (_Game.Group2Teams + _Game.Group1Teams % 2 == 0)
                {
                    switch (AddGuids)
                    {
                        case (0):
                            _Game.NewGuidstoAddGroup2.Add(Guid.NewGuid());
                            _Game.NewGuidstoAddGroup2.Add(Guid.NewGuid());
                            break;
                        case (1):
                            _Game.NewGuidstoAddGroup1.Add(Guid.NewGuid());
                            break;
                    }
                }
            }
        }

   
        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is Entry ent)
            {
                if (ent.Parent is StackLayout s)
                {
                    if (s.Parent is SwipeView v)
                    {
                        if (v.Parent is ViewCell c)
                        {
                            if (c.Parent is StackLayout st)
                            {
                                if (st.Parent is StackLayout sts)
                                {
                                    if (sts.Parent is Grid ggg)
                                    {

                                        foreach (KeyValuePair<int, List<StackLayout>> kp in SP.GroupLists)
                                        {
                                            List<StackLayout> sl = kp.Value;
                                            foreach (StackLayout stl in sl)
                                            {

                                                if (st == stl)
                                                {
                                                    int Fieldposition = sl.IndexOf(stl);
                                                    _Game.TeamnameGroup1[Fieldposition] = ent.Text;

                                                }

                                            }
                                        }



                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            if (sender is Entry ent)
            {
                if (ent.Parent is StackLayout s)
                {
                    if (s.Parent is SwipeView v)
                    {
                        if (v.Parent is ViewCell c)
                        {
                            if (c.Parent is StackLayout st)
                            {
                                if (st.Parent is StackLayout sts)
                                {
                                    if (sts.Parent is Grid ggg)
                                    {

                                        foreach (KeyValuePair<int, List<StackLayout>> kp in SP.GroupLists)
                                        {
                                            List<StackLayout> sl = kp.Value;
                                            foreach (StackLayout stl in sl)
                                            {

                                                if (st == stl)
                                                {
                                                   actindex= sl.Count;
                                                   actSp = stl;
                                                   SelectedGuid_Team2 = SP.GroupGuids[kp.Key];
                                                }

                                            }
                                        }



                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

         }
}
