/*
 * Routes a post by enum to SocialConector for Twitter or LINE, or sends a titled message with a
 * link to FBConector.Feed.
 */
using Core;

namespace App.Utility
{
  public static class Social
  {
    public enum Type
    {
      Twitter,
      Line,
      Facebook
    }

    /// <summary>
    /// 投稿
    /// </summary>
    /// <param name="type">タイプ</param>
    /// <param name="message">メッセージ</param>
    public static void Post(Type type, string message)
    {
      // Type.Facebook matches no case, so this overload posts nothing for it; Facebook posts go
      // through the three-argument overload.
      switch (type)
      {
        case Type.Twitter:
          SocialConector.PostMessage(SocialConector.ServiceType.TWITTER, message);
          break;
        case Type.Line:
          SocialConector.PostMessage(SocialConector.ServiceType.LINE, message);
          break;
      }
    }

    /// <summary>
    /// 投稿
    /// </summary>
    /// <param name="title">タイトル</param>
    /// <param name="message">メッセージ</param>
    /// <param name="link">リンク</param>
    public static void Post(string title, string message, string link)
    {
      FBConector.Feed(link, title, string.Empty, message);
    }
  }
}
