/// <summary>
/// Signal carrying a comment count, set once by its constructor.
/// </summary>
public class ZendeskCommentUpdatedSignal
{
	public int CommentCount;

	public ZendeskCommentUpdatedSignal(int commentCount)
	{
		CommentCount = commentCount;
	}
}
