/*
 * A view model for one icon on a touch panel page. It holds a caption, visual type, refresh
 * interval, target URL and size, and links the icon to a VACSAction whose zone group IDs give the
 * icon its zone group. On construction it finds the first energy management system device in the
 * owning system's default device list and, if that device owns actions, creates a camera action
 * there and binds it. ParseModel fills the icon from a stored TouchMicTemplateActionIcon,
 * resolving the action by ID, and ApplyToModel writes the state back. Text colour and text brush
 * are read from and written to the parent panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Helpers;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using Evvofen.ObvoRa.Model.MicTemplates;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using GalaSoft.MvvmLight.Messaging;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects
{
    public class ActionIcon : EvvofenViewModelBase, IActionIcon, ICloneable<IActionIcon>, IModelParser<TouchMicTemplateActionIcon>
    {
        #region Fields
        private VACSAction liveAction;
        private string caption;
        private IconVisualTypes? iconType;
        private BitmapImage iconImage;
        private ushort refreshMs;
        private string targetUrl;
        private bool isSelected;
        #endregion

        #region Properties
        /// <summary>
        /// Yields nothing, so base-class logic that walks owned objects sees no children; the live
        /// action is added to its device rather than owned here.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get { yield break; }
        }

        public IIconPanel Parent { get; }

        /// <summary>
        /// Unlike the constructor's lookup, this chain has no null-conditional steps, so a missing
        /// page or template throws NullReferenceException.
        /// </summary>
        public IVacs ParentSystem
        {
            get
            {
                // ReSharper disable PossibleNullReferenceException
                return Parent.Page.Parent.ParentSystem;
                // ReSharper restore PossibleNullReferenceException
            }
        }
        #endregion

        #region Constructors
        public ActionIcon(IIconPanel parent)
        {
            Parent = parent;

            // The explicit cast throws if the parent does not implement ITouchMicTemplateObject; a
            // null link anywhere in the chain leaves defaultEMS null, and no action is created.
            var defaultEMS = ((ITouchMicTemplateObject)Parent)?.Page?.Parent?.ParentSystem?.DefaultDeviceList.FirstOrDefault(d =>
                d.Type.GetValueOrDefault() == DeviceTypes.EnergyManagementSystemDevice);

            // Only a device that implements IActionOwner gets a new action; otherwise LiveAction
            // stays null until ParseModel resolves one.
            var actionOwner = defaultEMS as IActionOwner;
            if (actionOwner != null)
            {
                var act = new VACSAction(actionOwner) { Type = ActionTypes.camera };
                actionOwner.AddAction(act);
                LiveAction = act;
            }
        }
        #endregion

        #region IDisplayString implementation

        public override string DisplayString
        {
            get { return ((IEvvofenViewModelBase)Parent).DisplayString + ": Icon "; }
        }

        #endregion

        #region IActionIcon implementation
        public VACSAction LiveAction
        {
            get
            {
                // Each read rewrites the action's Type from IconType: SecurityCameraFeed gives
                // camera, and anything else, including null, gives calltrigger. A constructor-made
                // camera action therefore becomes calltrigger on its first read unless the icon is
                // a camera feed.
                if (liveAction != null)
                    liveAction.Type = IconType == IconVisualTypes.SecurityCameraFeed ? ActionTypes.camera : ActionTypes.calltrigger;
                return liveAction;
            }
            set
            {
                if (liveAction != value)
                {
                    liveAction = value;
                    RaisePropertyChanged(() => LiveAction);
                }
            }
        }

        public string IconUrl
        {
            get
            {
                return GetIconUrl(IconType);
            }
        }

        /// <summary>
        /// A null type maps to the unused icon, but a type other than the two listed returns null,
        /// which ApplyToModel then stores as IconUrl.
        /// </summary>
        private static string GetIconUrl(IconVisualTypes? type)
        {
            if (!type.HasValue) return "Unused Icon.png";
            switch (type)
            {
                case IconVisualTypes.PredefinedWebpage:
                    return "Predefined Webpage Icon.png";
                case IconVisualTypes.SecurityCameraFeed:
                    return "Security Camera Feed Icon.png";
                default:
                    return null;
            }
        }

        public string Caption
        {
            get
            {
                return caption;
            }
            set
            {
                if (caption != value)
                {
                    caption = value;
                    RaisePropertyChanged(() => Caption);
                }
            }
        }

        public IconVisualTypes? IconType
        {
            get
            {
                return iconType;
            }
            set
            {
                if (iconType != value)
                {
                    iconType = value;
                    // IconImage and LabelBrush are derived from IconType, so they are notified
                    // here; IconUrl and LiveAction are not.
                    RaisePropertyChanged(() => IconImage);
                    RaisePropertyChanged(() => LabelBrush);
                    RaisePropertyChanged(() => IconType);
                }
            }
        }

        public ImageSource IconImage
        {
            get
            {
                // One BitmapImage is kept and reloaded from a new MemoryStream on every read. The
                // default branch covers both null and unlisted types, unlike GetIconUrl.
                if (iconImage == null) iconImage = new BitmapImage();
                switch (IconType)
                {
                    case IconVisualTypes.PredefinedWebpage:
                        iconImage.SetSource(new System.IO.MemoryStream(ApplicationImages.Predefined_Webpage_Icon));
                        break;
                    case IconVisualTypes.SecurityCameraFeed:
                        iconImage.SetSource(new System.IO.MemoryStream(ApplicationImages.Security_Camera_Feed_Icon));
                        break;
                    default:
                        iconImage.SetSource(new System.IO.MemoryStream(ApplicationImages.Unused_Icon));
                        break;
                }

                return iconImage;
            }
        }

        public Color IconTextColor
        {
            get
            {
                return Parent.IconTextColor;
            }
            set
            {
                Parent.IconTextColor = value;
            }
        }

        public ushort RefreshMs
        {
            get
            {
                return refreshMs;
            }
            set
            {
                if (refreshMs != value)
                {
                    refreshMs = value;
                    RaisePropertyChanged(() => RefreshMs);
                }
            }
        }

        public string TargetUrl
        {
            get
            {
                return targetUrl;
            }
            set
            {
                if (targetUrl != value)
                {
                    targetUrl = value;
                    RaisePropertyChanged(() => TargetUrl);
                }
            }
        }

        public Brush LabelBrush
        {
            get
            {
                // An unset icon type gets a new light gray brush on each read; a set type uses the
                // parent panel's brush.
                return !IconType.HasValue ? new SolidColorBrush(Colors.LightGray) : IconTextBrush;
            }
        }

        public Brush IconTextBrush
        {
            get
            {
                return Parent.IconTextBrush;
            }
        }
        #endregion

        public int Width { get; set; }
        public int Height { get; set; }

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // Unlike the other setters, this raises a change notification even when the value
                // is unchanged.
                isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }

        #region IActionIcon implementation

        public IZoneGroup ZoneGroup
        {
            get
            {
                // Each zone group's ID is compared with the first ID in the live action's
                // ZoneGroupIDs; the result is null when nothing matches.
                return ParentSystem.ZoneGroups.FirstOrDefault(z =>
                {
                    var zoneGroupId = LiveAction?.ZoneGroupIDs?.FirstOrDefault();
                    return z.ID == zoneGroupId;
                });
            }
            set
            {
                // The list is replaced by at most one ID, and a null value just clears it. Without
                // an action or ID list, nothing is stored, but the change is still raised.
                if (LiveAction?.ZoneGroupIDs != null)
                {
                    LiveAction.ZoneGroupIDs.Clear();
                    if (value != null)
                    {
                        LiveAction.ZoneGroupIDs.Add(value.ID);
                    }
                }

                RaisePropertyChanged(() => ZoneGroup);
            }
        }

        #endregion

        public override string ToString()
        {
            return Caption + " Icon";
        }

        #region ICloneable implementation

        public IActionIcon Clone()
        {
            // Uses the same parent, so the constructor creates and registers a fresh action
            // instead of sharing this icon's action. RefreshMs, LiveAction and the zone group are
            // not copied.
            var icon = new ActionIcon(Parent)
            {
                Caption = Caption,
                Height = Height,
                IconType = IconType,
                TargetUrl = TargetUrl,
                Width = Width

            };
            return icon;
        }

        #endregion

        #region IModelParser implementation

        public void ParseModel(TouchMicTemplateActionIcon model)
        {
            if (ParentSystem != null)
            {

                if (model.ActionID != null)
                {
                    // If no action has this ID, LiveAction becomes null and the icon no longer
                    // refers to the action made in the constructor.
                    LiveAction = ParentSystem.ActionList.FirstOrDefault(a => a.ID == model.ActionID);
                }
            }
            Caption = model.Caption;
            Height = model.Height;
            Width = model.Width;
            IconType = model.IconType;
            RefreshMs = (ushort)model.RefreshMs;
            TargetUrl = model.TargetUrl;
            // An empty or whitespace colour keeps the parent panel's current colour; otherwise the
            // parent's colour is changed for this panel.
            if (!string.IsNullOrWhiteSpace(model.IconTextColor)) IconTextColor = ColorSerializer.DeserializeColor(model.IconTextColor);
        }

        public void ApplyToModel(TouchMicTemplateActionIcon model)
        {
            // ZoneId and IconUrl are derived values written for the model. ParseModel reads
            // neither back: the zone comes from the action's list, and the URL from IconType.
            model.ActionID = LiveAction?.ID;
            model.Caption = Caption;
            model.Height = Height;
            model.Width = Width;
            model.IconType = IconType;
            model.IconUrl = IconUrl;
            model.RefreshMs = RefreshMs;
            model.TargetUrl = TargetUrl;
            model.ZoneId = ZoneGroup?.ID;
            model.IconTextColor = ColorSerializer.SerializeColor(IconTextColor);
        }

        #endregion
    }
}
