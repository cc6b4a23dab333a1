/*
 * Holds the data for one command: its name, command string, description, whether it gets a ribbon
 * button, and an icon as BMP bytes. Constructors without a description use the command string as
 * name and description. Constructors without a bitmap fill the image from the cmdIcon resource,
 * except the two-argument one, which leaves ImageData null.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace AcInsertBlockBatch.ToolMain
{
    internal class CommandInfo
    {
        private string _Name;
        private string _Command;
        private string _Description;
        private bool _CreateRibbonButton;
        private byte[] _ImageData;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Command
        {
            get { return _Command; }
            set { _Command = value; }
        }

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        public string LoadMessage
        {
            // For example, Description "Insert" and Command "_AcInsertBlockBatch" give -> Insert:
            // "_AcInsertBlockBatch", with the command in double quotes.
            get { return "-> " + _Description + ": \"" + _Command + "\""; }
        }

        public bool CreateRibbonButton
        {
            get { return _CreateRibbonButton; }
            set { _CreateRibbonButton = value; }
        }

        public byte[] ImageData
        {
            get { return _ImageData; }
            set { _ImageData = value; }
        }

        public CommandInfo(string _cmd, bool _CreateButton)
        {
            _Command = _cmd;
            _Description = _cmd;
            _Name = _cmd;
            _CreateRibbonButton = _CreateButton;
        }

        public CommandInfo(string _cmd, bool _CreateButton, Bitmap _img)
        {
            _Command = _cmd;
            _Description = _cmd;
            _Name = _cmd;
            _CreateRibbonButton = _CreateButton;

            // The bitmap is encoded as BMP into a memory stream and its bytes are copied out, so
            // ImageData no longer depends on the Bitmap afterwards.
            MemoryStream _ms = new MemoryStream();
            _img.Save(_ms, ImageFormat.Bmp);
            _ImageData = _ms.ToArray();
        }

        public CommandInfo(string _cmd, string _beschreibung, bool _CreateButton)
        {
            _Name = _cmd;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;

            SetEmptyImage();
        }

        public CommandInfo(string _cmd, string _beschreibung, bool _CreateButton, Bitmap _img)
        {
            _Name = _cmd;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;

            MemoryStream _ms = new MemoryStream();
            _img.Save(_ms, ImageFormat.Bmp);
            _ImageData = _ms.ToArray();
        }

        /// <summary>
        /// This constructor and the next are the only ones where Name can differ from Command.
        /// </summary>
        public CommandInfo(string _cmd, string _beschreibung, string _name, bool _CreateButton)
        {
            _Name = _name;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;

            SetEmptyImage();
        }

        public CommandInfo(string _cmd, string _beschreibung, string _name, bool _CreateButton, Bitmap _img)
        {
            _Name = _name;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;

            MemoryStream _ms = new MemoryStream();
            _img.Save(_ms, ImageFormat.Bmp);
            _ImageData = _ms.ToArray();
        }

        //Standard-Symbol aus den Ressourcen verwenden
        private void SetEmptyImage()
        {
            // The resource bitmap is encoded the same way as a supplied one, so ImageData holds
            // BMP bytes whether or not a bitmap was given.
            Bitmap _icon = AcInsertBlockBatch.Properties.Resources.cmdIcon;
            MemoryStream _ms = new MemoryStream();
            _icon.Save(_ms, ImageFormat.Bmp);
            _ImageData = _ms.ToArray();
        }
    }
}
