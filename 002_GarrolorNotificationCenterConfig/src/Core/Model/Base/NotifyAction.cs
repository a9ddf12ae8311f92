/*
 * Describes one action of a device: a tag, shown as the header, an output and a description, and
 * flags for continuous play and filtering. As a leaf of the filter tree it has no children and is
 * visible exactly when it is within the filter. Its description can be replaced by a text looked
 * up through StringVerbosityEngine. For sound actions the lookup key comes from the output file
 * and the tag, and for other actions it is the upper-case header.
 */
#region references

using System;
using System.Collections.Generic;
using GenericDeviceLibrary;
using Garrolor.NotificationCenter.Config.Core.Contracts.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Method;
using Garrolor.NotificationCenter.Config.Core.Utils;
using WaiMvvmToolkit.Base;

#endregion

namespace Garrolor.NotificationCenter.Config.Core.Model.Base
{
    public class NotifyAction : SimpleModelBase, Interfaces.IFilterable, IGenericOutput
    {
        #region public properties

        public string Header
        {
            get { return Get<string>(() => Header); }
            set { Set(() => Header, value); }
        }

        public string Description
        {
            get { return Get<string>(() => Description); }
            set { Set(() => Description, value); }
        }

        /// <summary>
        /// TagName aliases Header, so the tag used to send and match outputs is the same text shown
        /// in the tree.
        /// </summary>
        public string TagName
        {
            get { return Header; }
            set { Header = value; }
        }

        public string Output
        {
            get { return Get<string>(() => Output); }
            set { Set(() => Output, value); }
        }

        public bool Continuous
        {
            get { return Get<bool>(() => Continuous); }
            set { Set(() => Continuous, value); }
        }

        public bool IsNew { get; set; }

        public NotifyDevice Parent { get; set; }

        public bool IsWithinFilter
        {
            get { return Get<bool>(() => IsWithinFilter); }
            set { Set(() => IsWithinFilter, value); }
        }

        /// <summary>
        /// A null child list marks the action as a leaf of the filter tree.
        /// </summary>
        public IEnumerable<Interfaces.IFilterable> Children => null;

        [DependsUpon(nameof(IsWithinFilter))]
        public bool HasVisibleChildren => IsWithinFilter;

        #endregion

        #region public methods

        public override string ToString() => Header;

        #endregion

        #region constructor

        public NotifyAction()
        {
            IsNew = false;
            // Starting inside the filter keeps new actions visible before any filter has been
            // applied.
            IsWithinFilter = true;
        }

        #endregion

        #region string humanization

        /// <summary>
        /// Header must not be null, since it is upper-cased to form the lookup key; the current
        /// Description is passed in and replaced by the result.
        /// </summary>
        public void HumanizeStrings()
        {
            Description = StringVerbosityEngine.GetString(Header.ToUpper(),
                    "Action_Description",
                    Description, false
                    );
        }

        /// <summary>
        /// Sound actions need a key built from both Output and TagName through SoundHelper; all
        /// other device types fall back to the header-based lookup.
        /// </summary>
        internal void HumanizeStrings(GenericDeviceType deviceType)
        {
            if (deviceType == GenericDeviceType.Sound)
            {
                Description = StringVerbosityEngine.GetString(SoundHelper.UniqueTagFromOutput(Output, TagName),
                        "Action_Description",
                        Description, false
                        );
            } 
            else
            {
                HumanizeStrings();
            }
            
        }

        #endregion
    }
}
