using DocumentManager2.Common.Sign;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Utility;
using Xunit;
using Gost = ACSPClientApp.Gost;
using KeyContainer = ACSPClientApp.KeyContainer;

namespace PhoneBook.Tests;

/// <summary>
/// The acting part of the documents job: a decision on a document's approval list, signed with the
/// user's key container, sent to the server stand-in (stubs/Server) through the app's DataManager.
/// </summary>
[Collection(nameof(ServerSyncTests))]
public class DocumentsDecisionTests : ServerTest
{
    [Fact]
    public async Task SignedApprovalOfTheApprovalListIsOnTheServer()
    {
        await ServerSyncTests.SignInApp(address, "ivanov", "ivanov-pass");
        var sync = DataManager.Instance.DocumentsSynchronization;
        var member = (await sync.GetCsdrList("doc2", null)).Groups.Single().Members.Single();

        // The decision as the approval dialog makes it, signed the way the document screen signs it.
        var decision = new UserDecision { Action = DocumentAction.Agree, DocumentId = "doc2", MemberId = member.Id, Comment = "Согласовано" };
        var alias = "docs-" + Guid.NewGuid().ToString("N")[..8];
        var folder = Directory.CreateTempSubdirectory().FullName;
        KeyContainer.Create(folder, alias, null, Gost.R2012Short);
        SignNative.Instance.ImportContainer(folder);
        var signData = await sync.GetCsdrDecisionSignData(decision, null);
        foreach (var data in signData)
        {
            PhoneBookSigner.Sign(alias, data.Data, data.IsHash, out string sign);
            data.Sign = sign;
        }
        decision.DigitalSignList = signData;
        SignNative.Instance.DeleteCert(alias);
        Directory.Delete(folder, true);
        Assert.True((await sync.CsdrMakeDecision(decision, null)).Status);

        var stored = PhoneBook.Server.Program.Data(server)["documents"].Single(x => (string)x["id"] == "doc2")["csdrList"]["groups"][0]["members"][0];
        Assert.Equal("AGREED", (string)stored["status"]);
        Assert.Equal("Согласовано", (string)stored["decisionComment"]);
        Assert.Equal(PhoneBook.Droid.Resource.Drawable.ic_csdr_status_agreed, CsdrHelper.GetStatusIcon((await sync.GetCsdrList("doc2", null)).Groups.Single().Members.Single()));

        await DataManager.Instance.LogOut();
    }
}
