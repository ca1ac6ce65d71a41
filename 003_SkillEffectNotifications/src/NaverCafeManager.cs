/*
 * Thin wrapper over GLink.sharedInstance() that starts and stops its widget and opens the home,
 * article and posting screens. Only ExecuteHome checks for a mobile platform, and it sets the
 * widget start position before it opens home; the other calls go straight through. The four
 * handlers at the end return early when the shared instance is null and take no other action in
 * either case.
 */
using UnityEngine;

public class NaverCafeManager :MonoSingleton<NaverCafeManager>
{
    public bool isOpenNaverCafeWindow = false;

    public void StartWidget()
    {
        GLink.sharedInstance().startWidget();
    }
    public void StopWidget()
    {
        GLink.sharedInstance().stopWidget();
    }
    public void ExecuteHome()
    {
        if (Application.isMobilePlatform)
        {
            GLink.sharedInstance().setWidgetStartPosition(false, 60);
            GLink.sharedInstance().executeHome();
        }
    }

    public void startArticle(int articleId)
    {
        GLink.sharedInstance().executeArticle(articleId);
    }

	public void ExecuteArticlePost()
	{
        GLink.sharedInstance().executeArticlePost();
    }
	
	public void ExecuteArticlePostWithImage(string filePath)
	{
        GLink.sharedInstance().executeArticlePostWithImage(filePath);
    }

	public void ExecuteArticlePostWithVideo(string filePath)
	{
        GLink.sharedInstance().executeArticlePostWithVideo(filePath);
    }

	public void JoinedCafeMember()
	{
		if (GLink.sharedInstance() == null) return;

    }

	public void PostedArticle(int menuId, int imageCount, int videoCount)
	{
		if (GLink.sharedInstance() == null) return;

	}

	public void PostedComment(int articleId)
	{
		if (GLink.sharedInstance() == null) return;

    }

	public void DidVote(int articleId)
	{
		if (GLink.sharedInstance() == null) return;

    }
}
