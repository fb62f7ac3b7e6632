/*
 * Builds a CSDR-type resolution that forwards a list of project resolutions to one chosen user.
 * SetData loads the document, the parent resolution myCsdr and deep copies of its projects. The
 * view's events then let the user pick the destination user, toggle privacy, and add, edit or
 * remove projects through ForwardResolutionFragment and ProjectOptionsFragment dialogs. Each
 * change to the destination user or the project list re-renders the view and re-evaluates the
 * action button. GetDecision assembles the final ResolutionInput: the projects become its
 * children, and a single order names the destination user as executor.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Droid
{
    public class ForwardProjectsFragment : MakeDecisionFragment<ForwardProjectsView, ResolutionInput>
    {
        /// <summary>
        /// Read once in the constructor and used only as the AuthorId in GetTemplate; it may be
        /// null, which GetTemplate tolerates.
        /// </summary>
        private readonly IUser currentUser;
        private IUser destinationUser;
        /// <summary>
        /// Holds myCsdr.ServerId. Together with the document's ServerId it forms the key SetData
        /// uses to decide whether to reload.
        /// </summary>
        private string parentId;
        private bool isPrivate;
        /// <summary>
        /// Its Actions decide whether the project list may be changed, and its ServerId is passed
        /// as the parent to every project dialog. SetData must run before ConfigureContentView,
        /// which dereferences it.
        /// </summary>
        private Resolution myCsdr;
        /// <summary>
        /// Passed into the edit dialog only for projects that already carry Permissions, and
        /// replaced with the dialog's value after each confirmed edit.
        /// </summary>
        private List<OgQuestion> ogQuestions;
        /// <summary>
        /// Holds deep copies, so edits replace entries here without touching the caller's objects.
        /// List order gives the displayed numbers (index + 1).
        /// </summary>
        private readonly List<Resolution> projects = new List<Resolution>();

        public static ForwardProjectsFragment NewInstance()
        {
            var forwardProjectsFragment = new ForwardProjectsFragment();

            return forwardProjectsFragment;
        }

        public ForwardProjectsFragment() : base()
        {
            currentUser = DataManager.Instance.GetUserData();
        }

        /// <summary>
        /// Both a destination user and at least one project are required; removing the last project
        /// therefore disables the button again.
        /// </summary>
        private bool ActionButtonMustBeEnabled => destinationUser != null && projects.Any();
        protected override bool HandleKeyboard => true;
        protected override string Title => "Перенаправление\nпроектов";
        protected override string ActionButtonTitle => GetText(Resource.String.action_forward);
        protected override bool InitialActionButtonEnabled => ActionButtonMustBeEnabled;
        protected override TextTemplateType TextTemplateType => TextTemplateType.RESOLUTION;

        protected override View OnCreateContentView(LayoutInflater inflater)
        {
            var view = base.OnCreateContentView(inflater);

            // Stretching the scroll view and its container to full height, with FillViewport,
            // makes the content fill the dialog even when the project list is short.
            ContentScrollView.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
            ContentScrollView.FillViewport = true;
            ContentContainerView.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Needed because SetData updates the button only if the fragment is already resumed.
            UpdateActionButton();
        }

        /// <summary>
        /// Each project becomes a child input stamped with the document's ServerId. The single
        /// order carries Comment, the privacy flag and destinationUser as its only executor, so
        /// destinationUser must be set, which the action button's enabled rule ensures.
        /// </summary>
        public override ResolutionInput GetDecision()
        {
            var resolutionInput = GetTemplate();
            resolutionInput.Children = new List<ResolutionInput>();
            foreach (var project in projects)
            {
                var input = project.ToInput();
                input.DocumentId = Document.ServerId;
                resolutionInput.Children.Add(input);
            }

            resolutionInput.Orders = new List<ResolutionOrderInput>()
            {
                new ResolutionOrderInput()
                {
                    Text = Comment,
                    IsPrivate = isPrivate,
                    Executors = new List<ResolutionToInput>()
                    {
                        new ResolutionToInput()
                        {
                            UserId = destinationUser.Identifier
                        }
                    }
                }
            };

            return resolutionInput;
        }

        protected override ResolutionInput GetTemplate()
        {
            return new ResolutionInput()
            {
                DocumentId = Document?.ServerId,
                ParentId = parentId,
                Type = ResolutionType.CSDR,
                AuthorId = currentUser?.Identifier
            };
        }

        protected override ForwardProjectsView CreateContentView()
        {
            var view = new ForwardProjectsView(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };
            view.EditUserClicked += View_EditUserClicked;
            view.PrivateChanged += View_PrivateChanged;
            view.ProjectOptionsClicked += View_ProjectOptionsClicked;
            view.AddProjectClicked += View_AddProjectClicked;

            return view;
        }

        protected override void ConfigureContentView(ForwardProjectsView contentView)
        {
            base.ConfigureContentView(contentView);

            contentView.SetDestinationUser(destinationUser);
            contentView.SetPrivate(isPrivate);
            // The view receives this flag alongside the projects.
            var changeIsPossible = myCsdr.Actions.Contains(DocumentAction.ResolutionAddProject);
            contentView.SetProjects(projects, changeIsPossible);
        }

        public void SetData(
            FullDocument document,
            IUser destinationUser,
            Resolution myCsdr,
            IEnumerable<Resolution> projects)
        {
            var csdrId = myCsdr.ServerId;

            // Returns early for the same document and parent, so reopening keeps the user's
            // pending projects, destination user and privacy choice. The document argument must
            // not be null.
            if (Document?.ServerId == document.ServerId && parentId == csdrId) return;

            SetDocument(document);
            parentId = csdrId;
            this.destinationUser = destinationUser;
            // Privacy starts unset whenever a different document or parent is loaded.
            isPrivate = false;
            this.myCsdr = myCsdr;

            this.projects.Clear();
            foreach (var project in projects)
            {
                this.projects.Add(project.DeepCopy());
            }
            UpdateContentView();

            // When called before the fragment is shown, OnResume sets the button instead.
            if (IsResumed)
            {
                UpdateActionButton();
            }
        }

        private void UpdateActionButton() => SetActionButtonState(ActionButtonMustBeEnabled);

        private ForwardResolutionFragment CreateForwardResolutionFr()
        {
            var forwardResolutionFr = ForwardResolutionFragment.NewInstance();
            forwardResolutionFr.DocumentContext = DocumentContext;

            return forwardResolutionFr;
        }

        private void EditProject(Resolution project)
        {
            // The index is captured when the dialog opens, and the confirm handler writes back at
            // that slot. For example, index 0 produces the title "№1".
            var projectIndex = projects.IndexOf(project);
            var resolutionNumber = projectIndex + 1;
            var editResolutionFr = CreateForwardResolutionFr();
            // Projects without Permissions let the dialog load their data through SetData.
            // Otherwise the dialog is filled from the in-memory project, with its permissions,
            // shared questions, orders and resolution data, and no load takes place.
            if (project.Permissions == null)
            {
                editResolutionFr.SetData(Document, project.ServerId, myCsdr.ServerId, project.Type, ForwardResolutionFragment.Mode.Edit);
            }
            else
            {
                editResolutionFr.SetDataWithoutDataLoad(Document, project.ServerId, myCsdr.ServerId, project.Type, ForwardResolutionFragment.Mode.Edit);
                editResolutionFr.Permissions = project.Permissions;
                editResolutionFr.OgQuestions = ogQuestions;
                project.Orders.ForEach(x => editResolutionFr.AddInitialOrder(x));
                editResolutionFr.SetResolutionOverwritingUserData(project);
            }
            editResolutionFr.SetCustomTitle($"Редактирование\nпроекта №{resolutionNumber}");
            editResolutionFr.ActionButtonClicked += (a, b) =>
            {
                var projectCopy = projects[projectIndex];
                var changedProject = editResolutionFr.GetDecision();
                // Copying the stored Type keeps the replaced entry's original resolution type.
                changedProject.Type = projectCopy.Type;
                projects[projectIndex] = changedProject;
                ogQuestions = editResolutionFr.OgQuestions;
                UpdateContentView();
                UpdateActionButton();
            };
            editResolutionFr.DeleteButtonClicked += (a, b) => RemoveProject(project);

            FragmentActivity.ShowDialogFragment(editResolutionFr, nameof(editResolutionFr));
        }

        private void RemoveProject(Resolution project)
        {
            projects.Remove(project);
            UpdateContentView();
            UpdateActionButton();
        }

        private void View_EditUserClicked(object sender, EventArgs e)
        {
            // Opens a user search dialog. The selection updates the field and the view, then
            // re-checks the button.
            var contactProfileFragment = ProfileSearchFragment.NewInstance(
                GetText(Resource.String.forward_csdr_destination_user_selection),
                QuickUserList.ResolutionExecutor,
                null,
                false,
                DocumentContext);
            contactProfileFragment.UserSelected += (s, user) =>
            {
                destinationUser = user;
                ContentView.SetDestinationUser(destinationUser);
                UpdateActionButton();
            };

            FragmentActivity.ShowDialogFragment(contactProfileFragment, "alertDialog");
        }

        private void View_PrivateChanged(object sender, bool isPrivate)
        {
            // Only stored here; GetDecision reads it into the order.
            this.isPrivate = isPrivate;
        }

        private void View_ProjectOptionsClicked(object sender, Resolution project)
        {
            // The options dialog receives the 1-based position of the project.
            var fragment = ProjectOptionsFragment.NewInstance(projects.IndexOf(project) + 1);
            fragment.EditClicked += (a, b) => EditProject(project);
            fragment.RemoveClicked += (a, b) => RemoveProject(project);

            FragmentActivity.ShowDialogFragment(fragment, "ProjectOptionsFragment");
        }

        private void View_AddProjectClicked(object sender, EventArgs e)
        {
            // Computed before the dialog opens; with two projects already listed, the title reads
            // "№3".
            var projectNumber = projects.Count + 1;
            var title = $"Добавление проекта №{projectNumber}";
            var addProjectFr = CreateForwardResolutionFr();
            addProjectFr.ActionButtonClicked += (_, __) =>
            {
                // The confirmed decision is appended as a new project, and the view and button are
                // then refreshed.
                projects.Add(addProjectFr.GetDecision());
                UpdateContentView();
                UpdateActionButton();
            };
            addProjectFr.SetCustomTitle(title);
            // Passing a null id and the AddCsdrProject mode opens the dialog for a new
            // CSDR_PROJECT under myCsdr.
            addProjectFr.SetData(Document, null, myCsdr.ServerId, ResolutionType.CSDR_PROJECT, ForwardResolutionFragment.Mode.AddCsdrProject);

            FragmentActivity.ShowDialogFragment(addProjectFr, nameof(addProjectFr));
        }
    }
}
