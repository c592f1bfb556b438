/*
 * Exposes the Count bytes after a CTA data block's header as a list, read from and written back to
 * the parent EDID buffer.
 */
using NorreBex.Edid.Ext;
using System;
using System.Collections.Generic;

namespace NorreBex.Edid {
    public partial class Edid {
        public partial class CTADB_VDB : CTADB {
            public List<byte> SVDList {
                get {
                    // The same svd list is cleared and refilled on each read, so a list obtained
                    // earlier changes too.
                    svd.Clear();
                    for(int i = 0; i < Count; i++) {
                        svd.Add(_cta._parent._Buffer[_start + 1 + i]);
                    }
                    return svd;
                }
                set {
                    if(Count != value.Count)
                        throw new Exception("SVD count must match the count of the VDB");
                    bool _b = false;
                    for(int i = 0; i < Count; i++) {
                        if(_cta._parent._Buffer[_start + 1 + i] != value[i]) {
                            _cta._parent._Buffer[_start + 1 + i] = value[i];
                            _b = true;
                        }
                    }
                    // Only differing bytes are written; UpdateCHK and the one SVDList notification
                    // run only if any byte changed.
                    if(_b) {
                        _cta._parent.UpdateCHK();                        
                        _cta._parent.OnPropertyChanged("SVDList", true);
                    }
                }
            }
        }
    }
}
