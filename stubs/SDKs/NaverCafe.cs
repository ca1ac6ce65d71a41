// Stand-in for the Naver Cafe SDK (GLink): accepts the calls and opens nothing.
public class GLink
{
    static readonly GLink instance = new GLink();
    public static GLink sharedInstance() { return instance; }

    public void startWidget() { }
    public void stopWidget() { }
    public void setWidgetStartPosition(bool isLeft, int heightPercentage) { }
    public void executeHome() { }
    public void executeArticle(int articleId) { }
    public void executeArticlePost() { }
    public void executeArticlePostWithImage(string filePath) { }
    public void executeArticlePostWithVideo(string filePath) { }
}
