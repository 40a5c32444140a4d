/*
 * Abstract request type over ObjMsgPack that adds only a protected constructor.
 */
using System.Security.Cryptography;
using UnityEngine;
using AppSystem;
using Common;
using LitJson;
using MsgPack;


namespace Network
{
    public abstract class Obj : ObjMsgPack
    {
        protected Obj()
        {
        }
    }
}
