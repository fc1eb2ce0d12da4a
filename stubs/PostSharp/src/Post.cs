// Stand-in for the PostSharp namespace (PostSharp): 017 names it in a using and takes nothing from it, so it holds
// only this placeholder, after the real namespace's static class Post.
namespace PostSharp
{
    public static class Post
    {
    }
}
