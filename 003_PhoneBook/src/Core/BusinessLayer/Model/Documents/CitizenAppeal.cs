/*
 * Maps a citizen appeal from JSON: when it was received and filed, who wrote it or is its subject,
 * and what it asks. Both dates are nullable, so a date the server omits stays null. Each OgAuthor
 * is read separately, and the lists stay null when their keys are absent.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// The citizen appeal part of a document: its dates, authors and questions.
/// </summary>
public class CitizenAppeal
{
    [JsonProperty("dateOfReceipt")]
    public DateTime? DateOfReceipt { get; set; }

    [JsonProperty("dateOfApplication")]
    public DateTime? DateOfApplication { get; set; }

    [JsonProperty("ogAuthorsList")]
    public List<OgAuthor> OgAuthors { get; set; }

    [JsonProperty("ogQuestionsList")]
    public List<OgQuestion> OgQuestions { get; set; }
}

/// <summary>
/// An author or a subject of a citizen appeal.
/// </summary>
public class OgAuthor
{
    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("type")]
    public Reference Type { get; set; }

    /// <summary>
    /// IsAuthor and IsSubject are separate flags, so one entry can be an author, a subject, both or
    /// neither.
    /// </summary>
    [JsonProperty("isAuthor")]
    public bool IsAuthor { get; set; }

    [JsonProperty("isSubject")]
    public bool IsSubject { get; set; }

    [JsonProperty("city")]
    public string City { get; set; }

    [JsonProperty("address")]
    public string Address { get; set; }

    [JsonProperty("phone")]
    public string Phone { get; set; }

    [JsonProperty("email")]
    public string Email { get; set; }

    [JsonProperty("socialGroup")]
    public Reference SocialGroup { get; set; }

    [JsonProperty("privilegedGroup")]
    public Reference PrivilegedGroup { get; set; }
}
