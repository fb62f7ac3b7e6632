/*
 * Wraps a LinkedDocumentView in a scalable container and exposes the inner view's members as its
 * own. The four properties read and write the inner view, SetData passes the linked document
 * through, and Clicked subscribes handlers directly to the inner view's event.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Utility.Scalable;

namespace PhoneBook.Droid
{
    public class ScalableLinkedDocumentView : ScalableContainerLayout
    {
        /// <summary>
        /// Created in Initialize; every property, SetData and the Clicked event go through it.
        /// </summary>
        private LinkedDocumentView contentView;

        public bool HasAccess { get => contentView.HasAccess; set => contentView.HasAccess = value; }
        public bool OpenedEarlier { get => contentView.OpenedEarlier; set => contentView.OpenedEarlier = value; }
        public string LinkedDocumentTypeName { get => contentView.LinkedDocumentTypeName; set => contentView.LinkedDocumentTypeName = value; }
        public bool BottomSeparatorVisible { get => contentView.BottomSeparatorVisible; set => contentView.BottomSeparatorVisible = value; }

        public ScalableLinkedDocumentView(Context context) : base(context) { }
        public ScalableLinkedDocumentView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ScalableLinkedDocumentView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ScalableLinkedDocumentView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ScalableLinkedDocumentView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override void Initialize()
        {
            base.Initialize();

            contentView = new LinkedDocumentView(Context);
            AddView(contentView);
        }
        public void SetData(Core.BusinessLayer.Model.Documents.LinkedDocument linkedDocument)
        {
            contentView.SetData(linkedDocument);
        }

        /// <summary>
        /// Handlers are attached to the inner view's event itself, so the inner view decides when
        /// the event is raised and what sender it passes.
        /// </summary>
        public event EventHandler<Core.BusinessLayer.Model.Documents.LinkedDocument> Clicked
        {
            add { contentView.Clicked += value; }
            remove { contentView.Clicked -= value; }
        }
    }
}
