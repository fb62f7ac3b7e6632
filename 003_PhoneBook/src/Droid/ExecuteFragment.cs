/*
 * Builds the screen for marking a resolution as executed. The content view reports the interim or
 * final choice through ExecutionTypeChanged, which stores it in isInterim. GetDecision copies that
 * flag and the trimmed comment onto a template that carries the resolution and document ids.
 */
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
    public class ExecuteFragment : MakeDecisionFragment<ExecuteView, ExecutionMarkInput>
    {
        private const bool IsInterimDefault = false;

        private string resolutionId;
        private bool isInterim;

        public static ExecuteFragment NewInstance(FullDocument document, string resolutionId)
        {
            var fragment = new ExecuteFragment { resolutionId = resolutionId };
            fragment.SetDocument(document);
            return fragment;
        }

        protected override string Title => GetText(Resource.String.resolution_execute_title);
        protected override string ActionButtonTitle => GetText(Resource.String.resolution_execute_action);
        protected override bool InitialActionButtonEnabled => true;
        protected override bool HandleKeyboard => true;

        protected override TextTemplateType TextTemplateType => TextTemplateType.EXEC;

        public override ExecutionMarkInput GetDecision()
        {
            var decision = GetTemplate();
            decision.IsInterim = isInterim; 
            // Trimmed, so a comment made only of spaces becomes empty.
            decision.Comment = Comment.Trim();
            return decision;
        }

        protected override ExecutionMarkInput GetTemplate()
        {
            return new ExecutionMarkInput
            {
                ResolutionId = resolutionId,
                DocumentId = Document.ServerId,
                IsInterim = IsInterimDefault,
                Comment = string.Empty
            };
        }

        protected override ExecuteView CreateContentView()
        {
            var contentView = new ExecuteView(Context);
            // The view starts from the fragment's current flag, which stays false until the view
            // reports a change.
            contentView.SetExecutionType(isInterim);
            contentView.ExecutionTypeChanged += ExecuteView_ExecutionTypeChanged;
            return contentView;
        }

        private void ExecuteView_ExecutionTypeChanged(object sender, bool isInterim)
        {
            this.isInterim = isInterim;
        }
    }
}
