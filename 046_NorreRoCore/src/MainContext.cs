/*
 * Acts as the window-level view model. It forwards navigation, close, save and cancel commands to
 * the MiraCal view model set as Model, and holds a string-to-string translation table read from
 * XML files. Each command's can-execute check asks the Model and falls back to a fixed answer when
 * none is set. The constructor fills the table for the current language from files under the
 * language's translation path.
 */
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Windows;
using System.Xml;
using ISFS.WPF.Core.ViewModels;

namespace NorreRo.Core
{
    public class MainContext : BaseViewModel, ITranslationsSource
    {
        private MiraCalBaseViewModel _model;

        /// <summary>
        /// Keys are XML element names and values are element text; it is filled in place, so this
        /// one instance serves for the object's lifetime.
        /// </summary>
        private readonly ObservableDictionary<string, string> _translations;

        public ILanguageInstance Language { get; private set; }

        public MainContext(ILanguageInstance language)
        {
            Language = language;
            _translations = new ObservableDictionary<string, string>();
            UpdateTranslations();
        }
        public MiraCalBaseViewModel Model
        {
            get { return _model; }
            set
            {
                _model = value; 
                RaisePropertyChanged(() => Model);
            }
        }

        IDictionary<string, string> ITranslationsSource.Translations
        {
            get { return _translations; }
        }

        #region cancel and close
        

        private ISFS.WPF.Core.DelegateCommand _rightCommand;
        private ISFS.WPF.Core.DelegateCommand _leftCommand;
        private ISFS.WPF.Core.DelegateCommand _closeCommand;
        private ISFS.WPF.Core.DelegateCommand _saveCommand;
        private ISFS.WPF.Core.DelegateCommand _cancelCommand;

        /// <summary>
        /// Each command is built on first read and then reused, so bindings always get the same
        /// instance.
        /// </summary>
        public ISFS.WPF.Core.DelegateCommand RightCommand => _rightCommand ?? (_rightCommand = new ISFS.WPF.Core.DelegateCommand(MoveRight, CanMoveRight));
        public ISFS.WPF.Core.DelegateCommand LeftCommand => _leftCommand ?? (_leftCommand = new ISFS.WPF.Core.DelegateCommand(MoveLeft, CanMoveLeft));
        public ISFS.WPF.Core.DelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new ISFS.WPF.Core.DelegateCommand(Close, CanClose));
        public ISFS.WPF.Core.DelegateCommand SaveCommand => _saveCommand ?? (_saveCommand = new ISFS.WPF.Core.DelegateCommand(Save, CanSave));
        /// <summary>
        /// Has no can-execute check, so cancel always raises the global close event, even with no
        /// Model.
        /// </summary>
        public ISFS.WPF.Core.DelegateCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new ISFS.WPF.Core.DelegateCommand(CancelAndClose));

        private void CancelAndClose()
        {
            NorreRo.Core.Common.ScreenEventManager.RaiseClose();
        }

        public bool CanMoveRight()
        {

            if (Model == null)
                return false;

            return Model.CanMoveRight();
        }

        private void MoveRight()
        {
            if (Model == null)
                return;

            Model.MoveRight();
        }

        public bool CanMoveLeft()
        {
            if (Model == null)
                return false;

            return Model.CanMovePrevious(null);
        }

        private void MoveLeft()
        {
            if (Model == null)
                return;

            Model.MovePrevious(null);
        }

        /// <summary>
        /// With no Model, closing and saving report as allowed but Close and Save then do nothing,
        /// while both moves report as not allowed.
        /// </summary>
        public bool CanClose()
        {
            if (Model == null)
                return true;

            return Model.CanClose();
        }

        public void Close()
        {
            if (Model == null) 
                return;

            Model.Close();
        }

        public bool CanSave()
        {
            if (Model == null)
                return true;

            return Model.CanSaveAndClose(null);
        }

        public void Save()
        {
            if (Model == null) return;

            // Saving is skipped unless the Model reports that the user accepted.
            if (!Model.GetUserAcceptance()) return;

            Model.SaveAndClose(null);
        }

        #endregion

        protected void LoadTranslation(string fileName)
        {

            var path = Path.Combine(Language.TranslationPath, fileName);

            // A missing file is ignored and leaves the table unchanged.
            if (File.Exists(path))
            {
                var doc = new XmlDocument();
                doc.Load(path);

                // Only the first translations element anywhere in the document is read, and only
                // its direct element children; comment and text nodes are skipped.
                var translations = doc.SelectSingleNode("//translations");

                if (translations != null)
                {
                    foreach (XmlNode node in translations.ChildNodes)
                    {
                        if (node.NodeType == XmlNodeType.Element)
                        {
                            // An existing key is overwritten, so later files and later duplicate
                            // elements win; for example, two <Title> elements keep the second
                            // one's text.
                            if (_translations.ContainsKey(node.Name))
                            {
                                _translations[node.Name] = node.InnerText;
                            }
                            else
                            {
                                _translations.Add(node.Name, node.InnerText);
                            }
                        }
                    }
                }
            }
        }

        private void UpdateTranslations(bool initialLoad = false)
        {
            // With initialLoad, the enu file is loaded first as a base and the current language
            // file then overrides matching keys; the constructor passes no argument, so it loads
            // only the current language file.
            if (initialLoad)
            {
                var fileName = string.Format("{0}-global.xml", "enu");
                LoadTranslation(fileName);
            }

            // On an initial load in enu, this avoids loading the same file a second time.
            if (initialLoad && Language.CurrentLanguage.Code.Equals("enu", StringComparison.InvariantCultureIgnoreCase)) return;

            var file = string.Format("{0}-global.xml", Language.CurrentLanguage.Code);
            LoadTranslation(file);
        }
    }
}
