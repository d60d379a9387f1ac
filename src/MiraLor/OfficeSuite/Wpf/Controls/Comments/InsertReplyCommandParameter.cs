namespace OfficeSuite.Wpf.Controls.Comments
{
    /// <summary>
    /// Parameter of the insert-reply command: the thread answered and the reply's text.
    /// </summary>
    public class InsertReplyCommandParameter
    {
        public InsertReplyCommandParameter(int parentId, string text)
        {
            ParentId = parentId;
            Text = text;
        }

        public int ParentId { get; }

        public string Text { get; }
    }
}
