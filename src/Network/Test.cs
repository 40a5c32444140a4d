/*
 * JSON request that posts a single field, "test" set to false, to a fixed server script.
 */
using UnityEngine;
using AppSystem;

namespace Network
{
    public class Test : ObjJson
    {
        public Test()
            : base()
        {
        }

        override protected string getURI() { return "http://work2.example/~user/Server/v29000/request_mypage.php"; }

        override protected void createPostData()
        {
            addPostData("test", false);
        }
    }
}
