/*
 * Id of an object an FAQ is tied to; query RelatedObjId matches it.
 */
using System;

namespace GALREVAN.Dictionary.Entities
{
    public class RelatedObj
    {
        public Guid Id { get; set; }
    }
}
