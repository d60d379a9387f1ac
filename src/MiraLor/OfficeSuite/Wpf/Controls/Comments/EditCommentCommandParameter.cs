namespace OfficeSuite.Wpf.Controls.Comments
{
    /// <summary>
    /// Parameter of the submit-edit command: the comment edited and its new text.
    /// </summary>
    public class EditCommentCommandParameter
    {
        public EditCommentCommandParameter(int commentId, string text)
        {
            CommentId = commentId;
            Text = text;
        }

        public int CommentId { get; }

        public string Text { get; }
    }
}
